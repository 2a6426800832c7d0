/*
 * Serializable view parts for one teacher list entry in three states: locked, recruited at level
 * 0, and active. The owning TeacherListItem calls the matching SetData to bind itself and pick
 * style index 0, 1 or 2. It must pair OnEnable and OnDisable so that button listeners are added
 * and removed once. Each click hands off to a popup or to the slot, then calls CloseList on the
 * slot; the active part drives a progress bar through callbacks that read the teacher's level-up
 * cooldown from TeacherCharacterCtrl.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using Utility;
namespace Teacher.Professional
{
    [Serializable]
    public class TeacherListItem_Locked
    {
        public Text _UnlockHint;
        public UIButton _Button;
        private int _UnlockValue;
        private TeacherListItem _Slot;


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
            // The unlock stage number is handed to the opened popup before the list closes.
            PopWindowManager.Instance.OpenWindow<Pop_GotoLvCheck>(PopWindowName.Pop_GotoLvCheck)._UnlockValue = _UnlockValue;
            _Slot.CloseList();
        }

        public void SetData(TeacherListItem slot)
        {
            _Slot = slot;
            Debug.Log("未拥有老师 " + slot._ConfigID);
            slot._DiffStyle.Display(0);
            _UnlockHint.text = slot._Config.UnlockValue + "关解锁";
            // The hint shows the raw config string, while int.Parse throws if that string is not
            // numeric.
            this._UnlockValue = int.Parse(slot._Config.UnlockValue);
        }
    }


    [Serializable]
    public class TeacherListItem_Lv0
    {
        public Text _TeacherName;
        public UIButton _Button;

        private TeacherListItem _Slot;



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
            _Slot?.ShowTeacher();
            _Slot.CloseList();
        }


        public void SetData(TeacherListItem slot)
        {
            _Slot = slot;
            Singleton<TeacherCharacterCtrl>.Instance.GetTeacherLevelData(slot._ConfigID);
            var config = Singleton<TeacherCharacterCtrl>.Instance.FindConfig(slot._ConfigID);
            Debug.Log("老师" + slot._ConfigID + " 等级0");
            slot._DiffStyle.Display(1);
            _TeacherName.text = config.Name.ToLanguage();
        }
    }


    [Serializable]
    public class TeacherListItem_Active
    {
        private TeacherListItem _Slot;
        public UIButton _ClickTeacher;
        public Text _Name;
        public ProgressBarBetter _Progress;


        public void OnEnable()
        {
            // Before the first SetData, _Slot is null and this returns at once, so the bar state
            // is applied later by SetData.
            UpdateState();
            this._ClickTeacher.onClick.AddListener(OnClickInfo);
        }
        public void OnDisable()
        {

            this._ClickTeacher.onClick.RemoveListener(OnClickInfo);
        }


        private void OnClickInfo()
        {
            _Slot?.ShowTeacher();
            _Slot.CloseList();
        }

        public void SetData(TeacherListItem slot)
        {
            this._Slot = slot;
            Debug.Log("老师" + slot._ConfigID + " 激活");
            slot._DiffStyle.Display(2);
            slot._Lv.text = "Lv." + slot._State.Lv.ToString();
            this._Name.text = this._Slot._Config.Name;
            Singleton<TeacherCharacterCtrl>.Instance.GetTeacherLevelData(slot._ConfigID);
            SetBar();
            UpdateState();
        }



        private void SetBar()
        {
            if (null == _Slot) { return; }
            var teacherID = _Slot._ConfigID;
            // The local functions capture teacherID, so each SetData rebinds the bar to the
            // current teacher.
            _Progress.InitGetter(timerGetter, fillGetter);
            _Progress.InitCompleteHandle(growthCompleteChecker, growthCompleteHandle);
            _Progress.InitSetter(growthTextHandle, null);


            float timerGetter()
            {
                // The timer is the time passed since the last level-up, and the fill reads the
                // level-up cooldown as the bar's full span.
                Singleton<TeacherCharacterCtrl>.Instance.GetPassTimeFromLevelUp(teacherID, out int _now);
                return _now;
            }
            float fillGetter()
            {
                var fill = Singleton<TeacherCharacterCtrl>.Instance.GetLevelUpCD(teacherID);
                return fill;
            }
            bool growthCompleteChecker()
            {
                // Growth counts as complete once the remaining cooldown is zero or less, which
                // switches the bar to the full text and a fill of 1.
                return Singleton<TeacherCharacterCtrl>.Instance.CheckLvUpCdRemain(teacherID) <= 0;
            }
            void growthCompleteHandle()
            {
                _Progress.SetText("资历充足");
                _Progress.SetFill(1);
            }
            void growthTextHandle(Text txt)
            {
                // The timer is truncated to whole seconds; zero or less shows the almost-full text
                // instead of a countdown.
                var scend = (int)_Progress.GetTimer();
                if (scend <= 0)
                {
                    txt.text = "资历即将补满…";
                    return;
                }
                txt.text = scend.Second2String_Ch2();
            }
        }


        private void UpdateState()
        {
            if (null == _Slot) { return; }
            // The bar is hidden for a teacher at max level, and Sync runs in either case.
            _Progress.gameObject.SetActive(!Singleton<TeacherCharacterCtrl>.Instance.IsMaxLevel(_Slot._ConfigID));
            _Progress.Sync();
        }
    }
}
