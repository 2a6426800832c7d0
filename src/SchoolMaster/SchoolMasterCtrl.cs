/*
 * Runs the school master's work timer, a countdown in seconds stored in the player's save state.
 * Each second it subtracts one, clamped at zero, and while time remains it advances every
 * teacher's level-up and preparation timers by an extra second; time spent out of the game is also
 * subtracted once server time is synced, at game start and on each resume. Work start and end
 * events are broadcast only on transitions, tracked by _IsSchoolMasterWorking.
 */
using System.Collections;
using System.Diagnostics;
using Teacher;
using UnityEngine;

namespace SchoolMaster
{
    public class SchoolMasterCtrl : BaseCtrl<SchoolMasterCtrl>
    {
        public SchoolMasterState _State => Singleton<LocalDataCtrl>.Instance._PlayState.SchoolMasterState;
        public bool _IsSchoolMasterWorking { get; private set; }

        protected override void Initialize()
        {
            EventCentre.AddListener(GameEventType.PerSecond_NoArgs, PerSecond);
        }
        protected override void OnGameStart()
        {
            EventCentre.AddListener<OnAppPauseArgs>(GameEventType.OnAppPause, OnAppPause);
            CoroutineManager.Instance.AddCoroutine(GetHashCode() + "IWaitSyncServerTime", IWaitSyncServerTime());
        }
        IEnumerator IWaitSyncServerTime()
        {
            yield return new WaitUntil(() => TimeHelp.Instance.IsServerTimeSynced);
            ReleaseTimeFromFocus();
        }
        void OnAppPause(OnAppPauseArgs args)
        {
            if (!args.isPause)
            {
                ReleaseTimeFromFocus();
            }
        }
        void ReleaseTimeFromFocus()
        {
            if (!TimeHelp.Instance.IsServerTimeSynced) return;
            int releaseTime = Singleton<LocalDataCtrl>.Instance._PlayerData.GetLeaveGameTime();
            // Example: with 300 seconds left and 500 seconds away, the countdown drops to 0, and
            // the next tick ends work.
            _State._TotalCountDown = Mathf.Max(0, _State._TotalCountDown - releaseTime);
        }
        void PerSecond()
        {
            _State._TotalCountDown = Mathf.Max(0, _State._TotalCountDown - 1);
            // The tick that brings the countdown to zero ends work in this same call, and no
            // teacher time is added on that tick.
            CheckState();
        }

        public float GetLevelUpCdReleaseMul()
        {
            return .5f;
        }
        public float GetPrepareTimeReleaseMul()
        {
            return .5f;
        }
        void CheckState()
        {
            if (StillWork)
            {
                StartWork();
                DoOnWorking_Persecond();
            }
            else
            {
                FinishWork();
            }
        }

        void DoOnWorking_Persecond()
        {
            foreach (var id in Singleton<TeacherCharacterCtrl>.Instance._TeachersInstanceID)
            {
                // Each working second, every teacher instance gets StartPrepare with both flags
                // false, plus one second on its level-up timer and, when a preparation is in hand,
                // one on that as well.
                Singleton<TeacherCharacterCtrl>.Instance.StartPrepare(id, false, false);
                var state = Singleton<TeacherCharacterCtrl>.Instance.FindState(id);
                state.ReleaseLevelUpTime += 1;
                if (state.HandingPrepareInfos != null)
                    state.HandingPrepareInfos.CurPrepareReleaseTime += 1;
            }
        }
        public int GetRewardAddMasterDuration()
        {
            return Singleton<LocalConfigsCtrl>.Instance._GameConfig.SchoolMasterRewardDuration;
        }
        public int LimitSchoolMasterTime()
        {
            return 60 * 60;
        }
        public bool CanAddWorkTime(int willAdd)
        {
           var afterAdded= _State._TotalCountDown + willAdd;
            var limit = LimitSchoolMasterTime();
            // Strictly below the one-hour cap: with 3000 seconds left, adding 600 gives 3600 and
            // is refused, while adding 599 is allowed.
            return afterAdded < limit;
        }
        public void MsgAddWorkTimeLimited()
        {
            UIRoot.Instance.ShowMessageCenter("Msg_AddSchoolMasterTime_TimeLimited".ToLanguage());
        }
        public void AddWorkdTime(int append)
        {
            // A refused addition changes nothing and shows no message; MsgAddWorkTimeLimited is
            // separate.
            if (!CanAddWorkTime(append))
                return;
            _State._TotalCountDown += append;
            EventCentre.Broadcast<SchoolMasterAddTimeArgs>(GameEventType.SchoolMasterAddTime, new SchoolMasterAddTimeArgs());
            // Checking right away starts work on this call when the countdown was zero, instead of
            // waiting for the next tick.
            CheckState();
        }
        void StartWork()
        {
            if (_IsSchoolMasterWorking) return;
            _IsSchoolMasterWorking = true;

            EventCentre.Broadcast<SchoolMasterWorkStartArgs>(GameEventType.SchoolMasterWorkStart, new SchoolMasterWorkStartArgs());
        }
        void FinishWork()
        {
            if (!_IsSchoolMasterWorking) return;
            _IsSchoolMasterWorking = false;

            EventCentre.Broadcast<SchoolMasterWorkEndArgs>(GameEventType.SchoolMasterWorkEnd, new SchoolMasterWorkEndArgs());


        }
        public bool StillWork => GetCountDown() > 0;
        public int GetCountDown()
        {
            return _State._TotalCountDown;
        }
        [Conditional("Verbose")]
        public static void Log(object message, Color? color = null)
        {
            message = "校长==>" + message;
        }
    }
}
