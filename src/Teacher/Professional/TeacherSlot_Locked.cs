/*
 * Locked view for a TeacherSlot: SetData selects style 0 and shows the stage count, taken from the
 * teacher config, at which the teacher unlocks. A click opens the level check popup with that
 * number.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace Teacher.Professional
{
    [Serializable]
    public class TeacherSlot_Locked : ITeacherSlot
    {
        public Text _UnlockHint;
        public UIButton _Button;
        private int _UnlockValue;
        private TeacherSlot _Slot;


        public void OnEnable()
        {
            _Button.onClick.AddListener(OnClickButton);
        }
        public void OnDisable()
        {
            _Button.onClick.RemoveListener(OnClickButton);
        }



        private void OnClickButton()
        {
            PopWindowManager.Instance.OpenWindow<Pop_GotoLvCheck>(PopWindowName.Pop_GotoLvCheck)._UnlockValue = _UnlockValue;
        }



        public void SetData(TeacherSlot slot)
        {
            Debug.Log("未拥有老师 " + slot._ConfigID);
            _Slot = slot;
            slot._DiffStyle.Display(0);
            _UnlockHint.text = slot._Config.UnlockValue + "关解锁";
            // int.Parse throws when UnlockValue is not numeric, after the hint text has already
            // been set.
            this._UnlockValue = int.Parse(slot._Config.UnlockValue);
        }
    }
}
