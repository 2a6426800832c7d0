/*
 * Renders a teacher slot in its active state together with the lesson preparation bar.
 * TeacherSlot_Active binds the slot, shows the level, switches between prepared and unprepared
 * styles by IsPreparing, and spawns bulbs when the teacher has an unchecked stored preparation
 * bonus. TeacherSlot_Active_Prepare drives a progress bar from the elapsed and total preparation
 * time. It sets the bar's growth time scale to 2 while the school master works and resyncs the bar
 * on preparation start and complete events.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace Teacher.Professional
{
    [Serializable]
    public class TeacherSlot_Active_Prepare
    {
        public DisplayChildSwitchTool _PrepareDiffStyle;
        public string _TeacherID;
        public ProgressBarBetter _ProgressBar;


        /// <summary>
        /// _TeacherID must be set before Init, and the callbacks read the field on each call rather
        /// than when they are bound.
        /// </summary>
        public void Init()
        {
            _ProgressBar.InitGetter(timerGetter, fillGetter);
            // When no preparation is running, the bar reports complete and switches to the
            // unprepared style.
            _ProgressBar.InitCompleteHandle(startPrepareChecker, SetUnprepare);
            _ProgressBar.InitSetter(growthTextHandle, null);

            // GetPrepareTime is queried separately for the timer, which takes the passed time, and
            // for the fill, which takes the total time.
            float timerGetter()
            {
                Singleton<TeacherCharacterCtrl>.Instance.GetPrepareTime(_TeacherID, out (long passTime, long totalTime) time);
                return time.passTime;
            }
            float fillGetter()
            {
                Singleton<TeacherCharacterCtrl>.Instance.GetPrepareTime(_TeacherID, out (long passTime, long totalTime) time);
                return time.totalTime;
            }
            bool startPrepareChecker()
            {
                var _is = !Singleton<TeacherCharacterCtrl>.Instance.IsPreparing(_TeacherID);
                return _is;
            }
            void growthTextHandle(Text txt)
            {
                // The timer is truncated to whole seconds; zero or less shows an ellipsis instead
                // of a countdown.
                var scend = (int)_ProgressBar.GetTimer();
                if (scend <= 0)
                {
                    txt.text = "...";
                    return;
                }
                scend = Mathf.Max(0, scend);
                txt.text = scend.Second2String_Ch2();
            }
        }



        public void OnEnbale()
        {
            EventCentre.AddListener<OnTeacherStartPrepareArgs>(GameEventType.OnTeacherStartPrepare, OnTeacherStartPrepare);
            EventCentre.AddListener<OnPrepareCompleteArgs>(GameEventType.OnPrepareComplete, OnPrepareComplete);
            EventCentre.AddListener<SchoolMasterWorkStartArgs>(GameEventType.SchoolMasterWorkStart, SchoolMasterWorkStart);
            EventCentre.AddListener<SchoolMasterWorkEndArgs>(GameEventType.SchoolMasterWorkEnd, SchoolMasterWorkEnd);

            // The scale is set at once so that a bar enabled during the school master's work
            // starts at the working rate.
            UdpateProgressSpeed();
        }
        public void OnDisable()
        {
            EventCentre.RemoveListener<OnTeacherStartPrepareArgs>(GameEventType.OnTeacherStartPrepare, OnTeacherStartPrepare);
            EventCentre.RemoveListener<OnPrepareCompleteArgs>(GameEventType.OnPrepareComplete, OnPrepareComplete);
            EventCentre.RemoveListener<SchoolMasterWorkStartArgs>(GameEventType.SchoolMasterWorkStart, SchoolMasterWorkStart);
            EventCentre.RemoveListener<SchoolMasterWorkEndArgs>(GameEventType.SchoolMasterWorkEnd, SchoolMasterWorkEnd);
        }

        private void OnTeacherStartPrepare(OnTeacherStartPrepareArgs args)
        {
            UdpateProgressSpeed();
            _ProgressBar?.Sync();
        }
        private void OnPrepareComplete(OnPrepareCompleteArgs args)
        {
            UdpateProgressSpeed();
            _ProgressBar?.Sync();
        }
        private void SchoolMasterWorkStart(SchoolMasterWorkStartArgs args)
        {
            UdpateProgressSpeed();
        }
        private void SchoolMasterWorkEnd(SchoolMasterWorkEndArgs args)
        {
            UdpateProgressSpeed();
        }
        private void UdpateProgressSpeed()
        {
            // The growth scale is 2 while the school master works and 1 otherwise; the work start
            // and work end events re-run this.
            if (Singleton<SchoolMaster.SchoolMasterCtrl>.Instance._IsSchoolMasterWorking)
                _ProgressBar._GrowthTimeScale = 2;
            else
                _ProgressBar._GrowthTimeScale = 1;
        }

        public void SetPrepare()
        {
            _PrepareDiffStyle.Display(1);
        }
        public void SetUnprepare()
        {
            _PrepareDiffStyle.Display(0);
        }
    }
    [Serializable]
    public class TeacherSlot_Active : ITeacherSlot
    {
        public UIButton _ClickTeacher;
        public UIButton _Prepare;
        public TeacherSlot_Active_Prepare _PrepareRender;


        private TeacherSlot _Slot;



        public void OnEnable()
        {
            // The prepare bar subscribes first; GetIfHasPrepareBonus returns at once until SetData
            // has bound a slot.
            _PrepareRender.OnEnbale();
            GetIfHasPrepareBonus();
            _ClickTeacher.onClick.AddListener(OnClickInfo);
            _Prepare.onClick.AddListener(OnClickPrepare);
            EventCentre.AddListener<OnTeacherStartPrepareArgs>(GameEventType.OnTeacherStartPrepare, OnStartPrepare);
            EventCentre.AddListener<OnPrepareCompleteArgs>(GameEventType.OnPrepareComplete, OnPrepareComplete);
            EventCentre.AddListener<OnUseDrinkArgs>(GameEventType.OnUseDrink, OnUseDrink);
        }
        public void OnDisable()
        {
            _PrepareRender.OnDisable();
            _ClickTeacher.onClick.RemoveListener(OnClickInfo);
            _Prepare.onClick.RemoveListener(OnClickPrepare);
            EventCentre.RemoveListener<OnTeacherStartPrepareArgs>(GameEventType.OnTeacherStartPrepare, OnStartPrepare);
            EventCentre.RemoveListener<OnPrepareCompleteArgs>(GameEventType.OnPrepareComplete, OnPrepareComplete);
            EventCentre.RemoveListener<OnUseDrinkArgs>(GameEventType.OnUseDrink, OnUseDrink);
        }





        public void SetData(TeacherSlot slot)
        {
            _Slot = slot;
            Debug.Log("老师" + slot._ConfigID + " 激活");
            slot._DiffStyle.Display(2);
            slot._Lv.text = "Lv." + slot._State.Lv.ToString();
            // The teacher ID is passed to the prepare bar before Init so that its callbacks read
            // the right teacher.
            _PrepareRender._TeacherID = _Slot._ConfigID;
            UpdatePrepareTime();
            GetIfHasPrepareBonus();
            _PrepareRender.Init();
        }
        private void OnClickInfo()
        {
            _Slot?.ShowTeacher();
        }
        private void OnClickPrepare()
        {
            _Slot?.PopPrepare();
        }



        /// <summary>
        /// This runs when any teacher starts preparing; UpdatePrepareTime re-reads only this slot's
        /// own preparing state.
        /// </summary>
        private void OnStartPrepare(OnTeacherStartPrepareArgs args)
        {
            UpdatePrepareTime();
        }
        private void OnUseDrink(OnUseDrinkArgs args)
        {
            if (null == this._Slot) { return; }
            var id = _Slot._ConfigID;
            if (args._TeacherID == id)
            {
                UpdatePrepareTime();
            }
        }
        private void OnPrepareComplete(OnPrepareCompleteArgs args)
        {
            if (null == _Slot) { return; }
            // Only this slot's own completion re-checks the bonus.
            if (!args._TeacherID.Equals(_Slot._ConfigID)) { return; }
            GetIfHasPrepareBonus();
        }


        private void UpdatePrepareTime()
        {
            if (null == _Slot) { return; }
            if (_PrepareRender == null)
            {
                Debug.LogError("Null PrepareRender");
                return;
            }
            // Style 1 shows preparing and style 0 shows not preparing, through SetPrepare and
            // SetUnprepare.
            if (Singleton<TeacherCharacterCtrl>.Instance.IsPreparing(_Slot._ConfigID))
            {
                _PrepareRender?.SetPrepare();
            }
            else
            {
                _PrepareRender?.SetUnprepare();
            }
        }
        private void GetIfHasPrepareBonus()
        {
            if (null == _Slot) { return; }
            if (Singleton<TeacherCharacterCtrl>.Instance.HasUncheckStorePrepareBonus(_Slot._ConfigID))
            {
                // The timer ID includes this object's hash code so that each active view schedules
                // its own timer.
                var id = $"TeacherSlotCreateBulb{this.GetHashCode()}";
                MonoSingleton<TimerManager>.Instance.AddTimer(id, .1f, () =>
                {
                    // The bonus is checked again after the 0.1 second delay, so bulbs are created
                    // only if it is still unchecked at that point.
                    if (Singleton<TeacherCharacterCtrl>.Instance.HasUncheckStorePrepareBonus(_Slot._ConfigID))
                    {
                        // The number of bulbs to create comes from TeacherCharacterCtrl for this
                        // teacher.
                        var bulbCount = Singleton<TeacherCharacterCtrl>.Instance.GetBulbCreateCount(_Slot._ConfigID);
                        _Slot._PrepareBulbCreator.CreateBulbs(bulbCount);
                    }
                });
            }
        }
    }
}
