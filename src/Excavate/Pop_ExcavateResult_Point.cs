/*
 * Result pop for prepare points. CanOpen lists every collected treasure with a positive bonus
 * value, ink items first, and returns false when the total is 0. Open resets the double flag. The
 * button plays a rewarded ad whose callback sets the flag and closes, and OnClose then grants the
 * points through GetCurListBonus, doubled when the flag is set. A close without the ad grants them
 * undoubled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Excavate
{
    public class Pop_ExcavateResult_Point : PopWindowBase
    {
        public List<Excavate_ItemBox> _Items;
        public UIButton _GetBonus;
        public Emoji.EmojiMessage _TotalBonus;
        public bool _DoubleFlag { get; private set; }
        /// <summary>
        /// Next slot to fill. Both SetData calls share it, so others continue right after the inks.
        /// </summary>
        int _SlotForeachID;
        public override void Init(PopWindowName Name)
        {
            base.Init(Name);
            _GetBonus.onClick.AddListener(AdClose);
        }
        public override bool CanOpen()
        {
            base.CanOpen();
            return GenBonusList();
        }
        public override void Open()
        {
            base.Open();
            _DoubleFlag = false;
        }

        protected override void OnClose()
        {
            base.OnClose();
            Singleton<ExcavateGameCtrl>.Instance.GetCurListBonus(_DoubleFlag);
        }

        private void AdClose()
        {
            void CloseMethod()
            {
                // Set before Close so that OnClose sees it and doubles the grant.
                _DoubleFlag = true;
                Close();
            }
            Singleton<AdPlayManager>.Instance.PlayReward(CloseMethod, new PlayRewardArgs() { _EventValueID_Format = "GA.1001.EventValue.1016" });
        }

        private bool GenBonusList()
        {
            var total = 0;
            var currList = Singleton<ExcavateGameCtrl>.Instance._ExcavateTreasuresBonusID;
            List<string> inks = new List<string>();
            List<string> others = new List<string>();
            foreach (var v in currList)
            {
                var bonus = Singleton<ExcavateGameCtrl>.Instance.FindConfig(v);
                var bonusValue = bonus.BonusValue.ToInt(0);
                // Items whose bonus value gives 0 or less are neither shown nor added to the
                // total. For example, values 5, 0 and 3 give a total of 8 from two slots.
                if (bonusValue <= 0) continue;
                if (bonus._ItemType == ExcavateItemType.Ink)
                    inks.Add(v);
                else
                    others.Add(v);

                total += bonusValue;
            }
            //显示
            _SlotForeachID = 0;
            SetData(inks, false);
            SetData(others, true);
            SetTotalBonus(total.ToString());
            return total > 0;
        }
        private string BonusText(string bonusBase)
        {
            return $"[{Emoji.EmojiID.Arrow}][{Emoji.EmojiID.PreparePoint}]"+bonusBase;
        }
        private void SetData(List<string> configID, bool hideRest)
        {
            // Example with 4 slots, inks [a] and others [b]: the first pass fills slot 0 and
            // breaks at slot 1 without advancing. The second pass fills slot 1 and hides slots 2
            // and 3.
            var forEachConfigID = 0;
            // The first pass stops after its own items; the last pass runs to the last slot and
            // hides the extras.
            while (_SlotForeachID < _Items.Count)
            {
                if(forEachConfigID < configID.Count)
                {
                    var id = configID[forEachConfigID];
                    var config = Singleton<ExcavateGameCtrl>.Instance.FindConfig(id);
                    // The second lookup only runs when GetIconSprite, which already tries both
                    // resources, gives null.
                    var icon = Singleton<ExcavateGameCtrl>.Instance.GetIconSprite(id) ?? Singleton<ExcavateGameCtrl>.Instance.GetResSprite(id);
                    _Items[_SlotForeachID].gameObject.SetActive(true);
                    _Items[_SlotForeachID]._Icon.sprite = icon;
                    _Items[_SlotForeachID]._Info.SetMessage(BonusText(config.BonusValue));
                }
                else if (!hideRest)
                {
                    break;
                }
                else
                {
                    _Items[_SlotForeachID].gameObject.SetActive(false);
                }
                ++_SlotForeachID;
                ++forEachConfigID;
            }
        }
        private void SetTotalBonus(string bonus)
        {
            _TotalBonus.SetMessage($"总计：[{Emoji.EmojiID.PreparePoint}] {bonus}");
        }
    }
}
