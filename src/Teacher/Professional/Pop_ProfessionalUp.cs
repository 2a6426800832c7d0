/*
 * Fills the popup shown after a professional title upgrade. SetData looks up the configs for the
 * previous and current title levels and shows both icons and both level caps, for teachers and for
 * classroom items, side by side. It then collects the excavation bonuses that appear in the
 * current config but not in the previous one. ShowNewUnlockItems lays those IDs into a fixed pool
 * of icon slots.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Teacher.Professional
{
    /// <summary>
    /// 校长界面 职称信息
    /// </summary>
    public class Pop_ProfessionalUp : PopWindowBase
    {
        [Header("职称提升")]
        public DisplayChildSwitchTool _IconFrom;
        public DisplayChildSwitchTool _IconTo;
        [Header("老师等级上限")]
        public UnityEngine.UI.Text _TeacherLvText_From;
        public UnityEngine.UI.Text _TeacherLvText_To;
        [Header("教室道具等级上限")]
        public UnityEngine.UI.Text _ClassroomItemLv_From;
        public UnityEngine.UI.Text _ClassroomItemLv_To;
        [Header("新解锁物品")]
        public ItemSystem.ItemIcon[] _NewUnlockItemsIcon;

        public override void Open()
        {
            base.Open();
        }
        protected override void OnClose()
        {
            base.OnClose();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        public void SetData(int prePlv, int curPlv)
        {
            // Configs are keyed by PLv text, so the int levels are converted with ToString before
            // the lookup.
            var preProf = Singleton<TeacherProfessionalCtrl>.Instance.GetPfcByPLv(prePlv.ToString());
            var curProf = Singleton<TeacherProfessionalCtrl>.Instance.GetPfcByPLv(curPlv.ToString());
            _IconFrom.Display(prePlv);
            _ClassroomItemLv_From.text = "Lv." + preProf.PLimitItemLevel;
            _TeacherLvText_From.text = "Lv." + preProf.PLimitTeacherLevel;

            _IconTo.Display(curPlv);
            _ClassroomItemLv_To.text = "Lv." + curProf.PLimitItemLevel;
            _TeacherLvText_To.text = "Lv." + curProf.PLimitTeacherLevel;

            var newUnlockExcavateItems = new List<string>();
            foreach (var curBonus in curProf.ExcavatBonus)
            {
                // A bonus counts as new only if no previous bonus shares its BonusID; with
                // previous {A, B} and current {A, B, C}, only C is collected.
                var tempPreBonus = preProf.ExcavatBonus.FirstOrDefault(x => x.BonusID == curBonus.BonusID);
                if (tempPreBonus == null)
                {
                    newUnlockExcavateItems.Add(curBonus.BonusID);
                }
            }
            ShowNewUnlockItems(newUnlockExcavateItems);

        }

        private void ShowNewUnlockItems(List<string> itemsID)
        {
            if (_NewUnlockItemsIcon == null) { return; }
            foreach (var tempItem in _NewUnlockItemsIcon)
            {
                // All slots are hidden first so icons left from an earlier call do not stay
                // visible when fewer IDs arrive.
                tempItem.gameObject.SetActive(false);
            }
            for (int i = 0, len = itemsID.Count; i < len; i++)
            {
                // IDs beyond the pool size are dropped; with 3 slots and 5 new IDs, only the first
                // 3 are shown.
                if (i >= _NewUnlockItemsIcon.Length) { break; }
                var resObj = _NewUnlockItemsIcon[i];
                resObj.gameObject.SetActive(true);
                var itemRes = Singleton<Excavate.ExcavateGameCtrl>.Instance.GetResSprite(itemsID[i]);
                resObj.SetIcon(itemRes, true);
            }
        }
    }
}
