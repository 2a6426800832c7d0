/*
 * A treasure placed on the excavation grid, set up in steps. SetData stores the ID and looks up
 * its block size, and SetPosition places it on a slot and records the slot index. InitTreasure
 * then sets the icon and computes the covered cells from both values. Placement checks treat the
 * slot index and block size as a grid rectangle. Each instance listens for pickup events and, when
 * the picked bonus is itself, hands itself to the bonus panel to fly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Excavate
{
    public class ExcavateTreasure : MonoBehaviour
    {
        /// <summary>
        /// Pixel size of one cell. The icon is sized to this times the block size, so a 2x1 block
        /// becomes 200x100.
        /// </summary>
        public UnityEngine.Vector2 _UnitSize = new UnityEngine.Vector2(100, 100);
        /// <summary>
        /// 图块尺寸
        /// </summary>
        public Vector2 _BlockSize;
        /// <summary>
        /// 索引坐标
        /// </summary>
        public Vector2 _SlotIndex;
        public Image _Icon;
        public string _ID { get; private set; }
        /// <summary>
        /// 占据的格子列表
        /// </summary>
        public List<Vector2> _SlotsOver { get; private set; }
        /// <summary>
        /// Registered in Awake and removed on destroy, so every treasure hears every pickup and
        /// filters by identity.
        /// </summary>
        protected virtual void Awake()
        {
            EventCentre.AddListener<ExcavateGetTreasureArgs>(GameEventType.ExcavateGetTreasure, ExcavateGetTreasure);
        }
        private void OnDestroy()
        {
            EventCentre.RemoveListener<ExcavateGetTreasureArgs>(GameEventType.ExcavateGetTreasure, ExcavateGetTreasure);
        }
        public void SetData(string id)
        {
            _ID = id;
            SetBlockSize(id);
        }
        public void SetPosition(ExcavateSlot slot)
        {
            transform.position = slot._LinkSlotObject.transform.position;
            _SlotIndex = slot._IndexPos;
        }
        /// <summary>
        /// Needs SetData and SetPosition first, since the covered cells use _SlotIndex and
        /// _BlockSize.
        /// </summary>
        public void InitTreasure()
        {
            SetIcon(_ID);
            _SlotsOver = Singleton<ExcavateGameCtrl>.Instance.GetBlocksOverPos(_SlotIndex, _BlockSize);
        }
        private void SetBlockSize(string id)
        {
            // Unknown IDs leave a 1x1 block size.
            Singleton<ExcavateGameCtrl>.Instance.GetBlockSize(id, out _BlockSize);
        }
        private void SetIcon(string id)
        {
            var sprite = Singleton<ExcavateGameCtrl>.Instance.GetResSprite(id);
            _Icon.sprite = sprite;
            _Icon.GetComponent<RectTransform>().sizeDelta = new Vector2(_UnitSize.x*_BlockSize.x, _UnitSize.y * _BlockSize.y);
        }
        public bool IsOutBoundary(Vector2 mapSize)
        {
            // For a 5x5 map, slot (3,3) with size (2,2) has its far cell at (4,4), which is
            // inside. Slot (4,4) reaches (5,5), which Rect.Contains excludes because the max edge
            // is exclusive.
            var rect = new Rect(Vector2.zero, mapSize);
            // Both the start cell and the far cell must fall inside the map.
            return !(rect.Contains(_SlotIndex) & rect.Contains(_SlotIndex + _BlockSize - Vector2.one));
        }
        /// <summary>
        /// Skips itself in the list and returns true on the first overlapping treasure.
        /// </summary>
        public bool IsCollisionOther(List<ExcavateTreasure> ohters)
        {
            bool isCollision = false;
            foreach (var v in ohters)
            {
                if (v.Equals(this))
                {
                    isCollision = false;
                    continue;
                }
                if (CheckCollision(v))
                    return true;
            }
            return isCollision;
        }
        public bool CheckCollision(ExcavateTreasure other)
        {
            // Rect.Overlaps uses strict comparisons, so blocks that only share an edge, such as
            // (0,0) size 2x2 and (2,0), do not collide.
            return GetRect().Overlaps(other.GetRect());
        }
        public Rect GetRect()
        {
            return new Rect(_SlotIndex, _BlockSize);
        }
        private void ExcavateGetTreasure(ExcavateGetTreasureArgs args)
        {
            // Only the treasure that is the picked bonus reacts.
            if (!args._CurrentGetBonus.Equals(this))
                return;
            OnBonusGeted();
        }
        private void OnBonusGeted()
        {
            // Does nothing when no bonus panel instance exists.
            Excavate.ExcavateBonusPannel.Instance?.FlyBonus(this);
        }
    }
}
