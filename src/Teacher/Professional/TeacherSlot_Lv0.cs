/*
 * Level-0 view for a TeacherSlot: SetData selects style 1 and shows the recruit label, and a click
 * opens the teacher info popup through the bound slot.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace Teacher.Professional
{
    [Serializable]
    public class TeacherSlot_Lv0 : ITeacherSlot
    {
        public Text _UnlockHint;
        public UIButton _Button;
        private TeacherSlot _Slot;

        public void OnEnable()
        {
            _Button.onClick.AddListener(OnClickInfo);
        }
        public void OnDisable()
        {
            _Button.onClick.RemoveListener(OnClickInfo);
        }


        private void OnClickInfo()
        {
            // Before SetData binds a slot, this click does nothing.
            _Slot?.ShowTeacher();
        }


        public void SetData(TeacherSlot slot)
        {
            _Slot = slot;
            Debug.Log("老师" + slot._ConfigID + " 等级0");
            slot._DiffStyle.Display(1);
            _UnlockHint.text = "招募";
        }
    }
}
