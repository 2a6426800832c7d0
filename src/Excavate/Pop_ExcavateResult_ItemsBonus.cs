/*
 * Result pop listing the collected treasures that are gathered by fragments. CanOpen takes the
 * controller's bonus list and fills the slots, returning false when no entry is collectable. On
 * close it checks each collected ID and, if any needs a recall notice, opens the
 * collection-complete pop with those IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Excavate
{
    public class Pop_ExcavateResult_ItemsBonus : PopWindowBase
    {
        public List<Excavate_ItemBox> _Items;
        public UIButton _GetBonus;

        List<string> _BonusList;

        public override void Init(PopWindowName Name)
        {
            base.Init(Name);
            // Closing is the only button action. No bonus is granted here, only the completion
            // check in OnClose.
            _GetBonus.onClick.AddListener(Close);
        }

        public override bool CanOpen()
        {
            base.CanOpen();
            _BonusList = Singleton<ExcavateGameCtrl>.Instance._ExcavateTreasuresBonusID;
            return GenList();
        }
        public override void Open()
        {
            base.Open();
        }
        protected override void OnClose()
        {
            base.OnClose();
            CheckIfFullCollection();
        }
        private void CheckIfFullCollection()
        {
            //检查是否有收集完成
            List<string> fullContents = new List<string>();
            // Reads the controller list again rather than _BonusList, so it uses whatever the list
            // holds at close time.
            foreach (var item in Singleton<ExcavateGameCtrl>.Instance._ExcavateTreasuresBonusID)
            {
                bool flag = Singleton<ItemSystem.CollectableItemsCtrl>.Instance.NeedPopRecallNotice(item);
                if (flag)
                {
                    fullContents.Add(item);
                }
            }
            if (fullContents.Count > 0)
            {
                MonoSingleton<PopWindowManager>.Instance.OpenWindow<ItemSystem.Pop_ItemsCollectionComplete>(PopWindowName.Pop_ItemsCollectionComplete)
                        .SetBonus(fullContents);
            }
        }
        /// <summary>
        /// Because of the Conditional attribute, calls to this method are only kept in builds that
        /// define TestMode.
        /// </summary>
        [System.Diagnostics.Conditional("TestMode")]
        private void Log(string info)
        {
        }
        private bool GenList()
        {
            HideAllSlot();
            if (_BonusList == null) return false;
            // Each entry uses the slot at its own list index, so a non-collectable entry leaves
            // its slot hidden. Entries past the last slot have no slot but are still counted. For
            // example, [A collectable, B not, C collectable] with 3 slots shows slots 0 and 2 and
            // returns true.
            var currSlot = -1;
            var showNum = 0;
            foreach (var v in _BonusList)
            {
                ++currSlot;
                if (Singleton<ExcavateGameCtrl>.Instance.FindConfig(v).IsCollectAble)
                {
                    ShowSlot(currSlot, v);
                    ++showNum;
                }
                else
                {
                    HideSlot(currSlot);
                }
            }
            return showNum > 0;
        }
        private void ShowSlot(int index, string configID)
        {
            var slot = GetSlot(index);
            if (null == slot) return;
            slot.gameObject.SetActive(true);
            slot.UpdateInfo(configID);
        }
        private void HideSlot(int index)
        {
            var slot = GetSlot(index);
            if (null == slot) return;
            slot.gameObject.SetActive(false);
        }
        private Excavate_ItemBox GetSlot(int index)
        {
            // Out-of-range indexes give null, which ShowSlot and HideSlot treat as nothing to do.
            if (index >= 0 && index < _Items.Count)
                return _Items[index];
            return null;
        }
        private void HideAllSlot()
        {
            for (int i = 0, count = _Items.Count; i < count; ++i)
            {
                _Items[i].gameObject.SetActive(false);
            }
        }
    }
}
