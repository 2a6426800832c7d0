/*
 * Drives the cooldown progress bar of the detail popup. OnInit wires ProgressBarBetter with
 * getters for the time since the last level-up and the total cooldown, a text setter for the
 * countdown, and a completion check against the controller's remaining cooldown. Completion
 * refreshes the whole popup. The bar's speed depends on whether the school master is working and
 * is re-evaluated on prepare and school master events.
 */
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace Teacher
{
    public class TeacherInfo_Progress : TeacherInfoSubPage_Mono
    {
        public ProgressBarBetter _SmoothBar;


        protected override void OnInit()
        {
            _SmoothBar.InitGetter(() =>
            {
                int remainTime = 0;
                // The out value fills remainTime and becomes the bar's current value; GetLevelUpCD
                // supplies the second getter.
                Singleton<TeacherCharacterCtrl>.Instance.GetPassTimeFromLevelUp(_TeacherID, out remainTime);
                return remainTime;
            }, () => { return Singleton<TeacherCharacterCtrl>.Instance.GetLevelUpCD(_TeacherID); });

            _SmoothBar.InitSetter(txt =>
            {
                // The timer is rounded up, so 4.2 seconds reads as 5 and the ready text appears
                // only once no partial second is left.
                int timer = Mathf.CeilToInt(_SmoothBar.GetTimer(true));
                if (timer <= 0)
                {
                    txt.text = "资历即将补满…";
                }
                else
                {
                    txt.text = "努力提升资历中, " + (ExtendMethod.Second2String_Ch2(timer)) + " 后可升级";
                }
            }, null);

            _SmoothBar.InitCompleteHandle(
                () =>
                {
                    // Completion is confirmed against the controller rather than the bar's own
                    // timer.
                    return Singleton<TeacherCharacterCtrl>.Instance.CheckLvUpCdRemain(_TeacherID) <= 0;
                }, () =>
                {
                    // UpdatePage re-renders every sub-page, including this one, so the next state,
                    // for example Basic after LevelupCD, is shown.
                    SetDefaultBar();
                    _BasePage.UpdatePage();
                });
        }

        public override void OnEnable()
        {
            base.OnEnable();
            EventCentre.AddListener<OnTeacherStartPrepareArgs>(GameEventType.OnTeacherStartPrepare,
                OnTeacherStartPrepare);

            EventCentre.AddListener<SchoolMasterWorkStartArgs>(GameEventType.SchoolMasterWorkStart,
                SchoolMasterWorkStart);
            EventCentre.AddListener<SchoolMasterWorkEndArgs>(GameEventType.SchoolMasterWorkEnd, SchoolMasterWorkEnd);
        }

        public override void OnDisable()
        {
            base.OnDisable();
            EventCentre.RemoveListener<OnTeacherStartPrepareArgs>(GameEventType.OnTeacherStartPrepare, 
                OnTeacherStartPrepare);
            
            EventCentre.RemoveListener<SchoolMasterWorkStartArgs>(GameEventType.SchoolMasterWorkStart,
                SchoolMasterWorkStart);
            EventCentre.RemoveListener<SchoolMasterWorkEndArgs>(GameEventType.SchoolMasterWorkEnd,
                SchoolMasterWorkEnd);
        }

        void OnTeacherStartPrepare(OnTeacherStartPrepareArgs args)
        {
            UpdateSpeed();
        }

        void SchoolMasterWorkStart(SchoolMasterWorkStartArgs args)
        {
            UpdateSpeed();
        }

        void SchoolMasterWorkEnd(SchoolMasterWorkEndArgs args)
        {
            UpdateSpeed();
        }

        public override void OnRender()
        {
            UpdateSpeed();
            // Each render syncs the bar and then resets it to a full fill with a state label.
            _SmoothBar.Sync();
            SetDefaultBar();
        }

        void UpdateSpeed()
        {
            if (Singleton<SchoolMaster.SchoolMasterCtrl>.Instance._IsSchoolMasterWorking)
            {
                // The growth scale is 2 while the school master works and 1 otherwise, matching
                // the doubled animator speed in TeacherSlotAnim.
                _SmoothBar._GrowthTimeScale = 2;
            }
            else
            {
                _SmoothBar._GrowthTimeScale = 1;
            }
        }

        void SetDefaultBar()
        {
            // Every branch sets a full fill and only the label differs, with level 0 checked
            // before max level.
            if (_BasePage._Lv0)
            {
                _SmoothBar.SetText($"可招募");
                _SmoothBar.SetFill(1);
                return;
            }

            if (_BasePage._MaxLevel)
            {
                _SmoothBar.SetText($"已满级");
                _SmoothBar.SetFill(1);
                return;
            }

            _SmoothBar.SetText($"可升级");
            _SmoothBar.SetFill(1);
        }
    }
}
