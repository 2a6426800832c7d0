/*
 * Runs the dig grid. ReStart rebuilds the slot layout, resets every linked block and then fills
 * the grid with hidden treasures: two ink items and two collection items, each placed at a random
 * slot where it fits. Placed treasures are kept in _ExcavateTreasuresInstance, and one that cannot
 * be placed is destroyed. On each BreakExcavateBlock event, the treasure covering the broken
 * position is looked up. Once every grid slot it covers is broken, the treasure is added to the
 * bonus list held by ExcavateGameCtrl and an ExcavateGetTreasure event is broadcast.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
namespace Excavate
{
    public class ExcavateGameView : MonoBehaviour
    {
        public List<ExcavateSlot> _Slots;
        /// <summary>
        /// Grid size is the last slot's index position plus one on each axis, so _Slots must be
        /// ordered with the largest index last. For example, a last slot at (7,5) gives a boundary
        /// of (8,6); a null or empty list gives zero.
        /// </summary>
        public Vector2 _Boundary
        {
            get
            {
                if(_Slots != null && _Slots.Count != 0)
                {
                    return _Slots[_Slots.Count - 1]._IndexPos + Vector2.one;
                }
                return Vector2.zero;
            }
        }
        public RectTransform _SlotsLayoutGroup;
        public Transform _ExcavateTreasuresParent;

        //实例在场景中的宝物
        public List<ExcavateTreasure> _ExcavateTreasuresInstance = new List<ExcavateTreasure>();

        /// <summary>
        /// Reads and writes go straight to ExcavateGameCtrl, so clearing or adding here changes the
        /// controller's list.
        /// </summary>
        public List<ExcavateTreasure> _ExcavateTreasuresBonus
        {
            get
            {
                return Singleton<ExcavateGameCtrl>.Instance._ExcavateTreasuresBonus;
            }
            set
            {
                Singleton<ExcavateGameCtrl>.Instance._ExcavateTreasuresBonus = value;
            }
        }
        private void Start()
        {
            EventCentre.AddListener<BreakExcavateBlockArgs>(GameEventType.BreakExcavateBlock, BreakExcavateBlock);
        }

        private void Update()
        {
            //测试专属接口
            if (Input.GetKeyDown(KeyCode.Q))
            {
                // Pressing Q places one extra item of type Null through the same path ReStart
                // uses.
                var config = Singleton<ExcavateGameCtrl>.Instance.RandExcavateItem(ExcavateItemType.Null);
                CreateTreasure(config);
            }
        }

        public void ReStart()
        {
            //重构布局,获取正确的挖宝块坐标
            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(_SlotsLayoutGroup);
            //刷新挖宝块
            foreach (ExcavateSlot slot in _Slots)
            {
                slot._LinkBlock.ResetStatus();
            }
            ResetTreasures();
        }

        private void ResetTreasures()
        {
            // Old treasures are destroyed and the bonus list is emptied first, so the collision
            // checks in InsertTreasure only see the new set.
            RemoveAllHideTreasures();
            _ExcavateTreasuresBonus.Clear();

            //重新插入墨水
            int count = 2;
            // With count at 2, the pre-decrement runs the body for 1 and then 0, so twice.
            while (--count >= 0)
            {
                var config = Singleton<ExcavateGameCtrl>.Instance.RandExcavateItem(ExcavateItemType.Ink);
                CreateTreasure(config);
            }

            //重新插入宝物
            count = 2;
            while (--count >= 0)
            {
                var config = Singleton<ExcavateGameCtrl>.Instance.RandExcavateItem(ExcavateItemType.Collection);
                CreateTreasure(config);
            }
        }

        private void BreakExcavateBlock(BreakExcavateBlockArgs args)
        {
            Vector2 pos = args._Block._IndexPos;
            CheckTreasureStatus(pos);
        }
        /// <summary>
        /// 检查宝物是否已被完全挖出
        /// </summary>
        /// <param name="pos"></param>
        private void CheckTreasureStatus(Vector2 pos)
        {
            var treasure = GetTreasureByPos(pos);
            if (null == treasure)
            {
                return;
            }

            // This yields every grid position the treasure covers, derived from its slot index and
            // block size.
            var fullSlots = Singleton<ExcavateGameCtrl>.Instance.GetBlocksOverPos(treasure._SlotIndex, treasure._BlockSize);

            // A copy is filtered while the original is enumerated. Positions with no matching slot
            // and slots whose block is broken are removed, so whatever remains is still covered.
            var cachaFulls = fullSlots.ToList();
            foreach (var slot in fullSlots)
            {
                var s = _Slots.FirstOrDefault(x => x._IndexPos == slot);
                if (s == null)
                {
                    cachaFulls.Remove(slot);
                    continue;
                }
                if (s._LinkBlock._HasBreak)
                {
                    cachaFulls.Remove(slot);
                }
            }

            // Any remaining position means the treasure is not fully dug out yet.
            if (cachaFulls.Count > 0)
            {
                return;
            }

           
            _ExcavateTreasuresBonus.Add(treasure);
            EventCentre.Broadcast(GameEventType.ExcavateGetTreasure,
                new ExcavateGetTreasureArgs(treasure, _ExcavateTreasuresBonus));
        }

        /// <summary>
        /// 根据挖洞的点查找宝物
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        private ExcavateTreasure GetTreasureByPos(Vector2 pos)
        {
            // Returns the first treasure whose covered slots contain pos, or null when none does.
            foreach (var t in _ExcavateTreasuresInstance)
            {
                if (t._SlotsOver.Contains(pos))
                {
                    return t;
                }
            }
            return null;
        }

        private void CreateTreasure(ExcavateItemsConig config)
        {
            // The treasure is created, parented and given its ID before a slot is searched for. If
            // no slot fits, it is destroyed instead of being kept.
            ExcavateTreasure treasure = Singleton<ExcavateGameCtrl>.Instance.GenTreasureByConfig(config);
            treasure.gameObject.transform.SetParent(_ExcavateTreasuresParent, false);
            treasure.SetData(config.ID);
            if (InsertTreasure(treasure))
            {
                treasure.InitTreasure();
                _ExcavateTreasuresInstance.Add(treasure);
            }
            else
            {
                //销毁
                Debug.Log("无法插入宝物 " + config.ItemName);
                RemoveHideTreasure(treasure);
            }
        }

        /// <summary>
        /// A treasure that was never added is simply destroyed, because Remove on a missing item
        /// does nothing.
        /// </summary>
        private void RemoveHideTreasure(ExcavateTreasure treasure)
        {
            if (null != treasure)
            {
                _ExcavateTreasuresInstance.Remove(treasure);
                Destroy(treasure.gameObject);
            }
        }
        private void RemoveAllHideTreasures()
        {
            foreach (var ins in _ExcavateTreasuresInstance)
            {
                // Destroy only marks the object, so the list is not changed during the loop; it is
                // cleared afterwards.
                Destroy(ins.gameObject);
            }
            _ExcavateTreasuresInstance.Clear();
        }

        /// <summary>
        /// 插入单个宝物(会自动刷新位置索引)
        /// </summary>
        /// <param name="treasure"></param>
        /// <returns></returns>
        private bool InsertTreasure(ExcavateTreasure treasure)
        {
            // Slots are tried in random order without repeats. Each pick is removed from the copy,
            // the treasure is moved there, and the slot is rejected if it overlaps an existing
            // treasure or runs past the boundary. The result is false only after every slot has
            // failed, and the treasure is then left at the last slot tried.
            Vector2 boundary = _Boundary;
            bool isInserted = false;
            var randSlots = _Slots.ToList();

            ExcavateSlot randSlot = null;
            while (randSlots.Count > 0)
            {
                randSlot = randSlots[Random.Range(0, randSlots.Count)];
                randSlots.Remove(randSlot);
                treasure.SetPosition(randSlot);
                // While no treasure exists yet, the collision result is ignored.
                if (treasure.IsCollisionOther(_ExcavateTreasuresInstance) && _ExcavateTreasuresInstance.Count != 0)
                {
                    continue;
                }
                if (treasure.IsOutBoundary(boundary))
                {
                    continue;
                }
                isInserted = true;
                break;
            }
            return isInserted;
        }
    }
}
