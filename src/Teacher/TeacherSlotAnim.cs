/*
 * Animates one teacher at a desk slot. Init reskins the model once for a teacher ID. While
 * enabled, the component re-checks whether the teacher is preparing every second and on prepare or
 * school master events. It plays the Prepare animation or cycles random idle animations, and shows
 * a buff object and doubles the animator speed while the school master works.
 */
using UnityEngine;

namespace Teacher
{
    public class TeacherSlotAnim : MonoBehaviour
    {
        public TeacherCharReskin _Reskin;

        private string _TeacherID;

        /// <summary>
        /// Idle state names are picked at random and must exist on layer 0 of the reskinned
        /// animator.
        /// </summary>
        private readonly string[] _IdleAnimNames = new[]
        {
            "Rest", "Work", "Sleep"
        };

        bool _RandAnimFlag;
        /// <summary>
        /// Idle clips are replaced after a random 5 to 7 seconds, with _RandDuration holding the
        /// countdown.
        /// </summary>
        float _RandDurationMin = 5f;
        float _RandDurationMax = 7f;
        float _RandDuration;

        public bool _Inited { get; private set; }

        private Animator _Animator => _Reskin._TeacherAnimator;

        /// <summary>
        /// NullInit matches neither target state, so the first check after OnEnable resets to it
        /// calls one of the play methods.
        /// </summary>
        enum TeacherSlotAnimState
        {
            NullInit,
            Prepare,
            NoPrepare
        }

        TeacherSlotAnimState _AnimState;
        public Transform _Buff;

        public void Init(string teacherID)
        {
            // Later calls are ignored, so a slot cannot be rebound to another teacher.
            if (_Inited)
            {
                return;
            }

            _Inited = true;

            _TeacherID = teacherID;
            _Reskin.Reskin(teacherID, 0);
        }

        void OnEnable()
        {
            _AnimState = TeacherSlotAnimState.NullInit;
            ForceUpdateStateByPrepare();
            UpdateBuffState();
            EventCentre.AddListener<OnTeacherStartPrepareArgs>(GameEventType.OnTeacherStartPrepare,
                OnTeacherStartPrepare);
            // The per-second event re-checks the preparing state, since none of the other
            // subscribed events signals that preparing has ended.
            EventCentre.AddListener(GameEventType.PerSecond_NoArgs, UpdatePrepareTime);

            EventCentre.AddListener<SchoolMasterWorkStartArgs>(GameEventType.SchoolMasterWorkStart,
                SchoolMasterWorkStart);
            EventCentre.AddListener<SchoolMasterWorkEndArgs>(GameEventType.SchoolMasterWorkEnd, SchoolMasterWorkEnd);
            EventCentre.AddListener<OnSchoolMasterEternalActiveToggleArgs>(
                GameEventType.OnSchoolMasterEternalActiveToggle,
                OnTeacherEffectToggle);
        }

        void OnDisable()
        {
            EventCentre.RemoveListener<OnTeacherStartPrepareArgs>(GameEventType.OnTeacherStartPrepare,
                OnTeacherStartPrepare);
            EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, UpdatePrepareTime);

            EventCentre.RemoveListener<SchoolMasterWorkStartArgs>(GameEventType.SchoolMasterWorkStart,
                SchoolMasterWorkStart);
            EventCentre.RemoveListener<SchoolMasterWorkEndArgs>(GameEventType.SchoolMasterWorkEnd,
                SchoolMasterWorkEnd);
            EventCentre.RemoveListener<OnSchoolMasterEternalActiveToggleArgs>(
                GameEventType.OnSchoolMasterEternalActiveToggle, OnTeacherEffectToggle);
        }

        private void UpdatePrepareTime()
        {
            ForceUpdateStateByPrepare();
        }

        void OnTeacherStartPrepare(OnTeacherStartPrepareArgs args)
        {
            ForceUpdateStateByPrepare();
        }

        void OnTeacherEffectToggle(OnSchoolMasterEternalActiveToggleArgs args)
        {
            ForceUpdateStateByPrepare();
        }

        public void ForceUpdateStateByPrepare()
        {
            if (Singleton<TeacherCharacterCtrl>.Instance.IsPreparing(_TeacherID))
            {
                // An animation is played only on a state change, so the per-second poll does not
                // restart the current clip.
                if (_AnimState != TeacherSlotAnimState.Prepare)
                {
                    ForceSetPrepare();
                }

                _AnimState = TeacherSlotAnimState.Prepare;
            }
            else
            {
                if (_AnimState != TeacherSlotAnimState.NoPrepare)
                {
                    ForceSetNormal();
                }

                _AnimState = TeacherSlotAnimState.NoPrepare;
            }

            UpdateBuffState();
        }

        public void UpdateProf(int prolv)
        {
            _Reskin.ReplaceDesk(prolv);
            _Reskin.ReplaceDeskItems(_TeacherID, prolv);
        }

        void ForceSetPrepare()
        {
            // Before Init the Prepare request is dropped, yet _AnimState still becomes Prepare, so
            // it is not retried until the state changes.
            if (!_Inited)
            {
                return;
            }

            _Animator.Play("Prepare", 0, -1f);
            _RandAnimFlag = false;
        }

        void ForceSetNormal()
        {
            // Setting the flag hands control to the countdown in Update, which replaces idle clips
            // until ForceSetPrepare clears it.
            _RandAnimFlag = true;
            PlayRandNormalAnim();
        }

        void PlayRandNormalAnim()
        {
            var state = _IdleAnimNames[Random.Range(0, _IdleAnimNames.Length)];
            // Play is skipped on an inactive animator, and the countdown tries again on a later
            // cycle.
            if (_Animator.gameObject.activeInHierarchy)
            {
                _Animator.Play(state, 0, -1f);
            }
        }

        void UpdateRandomIdleAnim()
        {
            if (!_Inited)
            {
                return;
            }

            if (!_RandAnimFlag)
            {
                return;
            }

            // _RandDuration starts at 0, so the first frame after idle begins draws a new 5 to 7
            // second span and plays another random clip at once.
            _RandDuration -= Time.deltaTime;
            if (_RandDuration <= 0f)
            {
                _RandDuration = Random.Range(_RandDurationMin, _RandDurationMax);
                PlayRandNormalAnim();
            }
        }

        void SchoolMasterWorkStart(SchoolMasterWorkStartArgs args)
        {
            ToggleBuffState(true);
        }

        void SchoolMasterWorkEnd(SchoolMasterWorkEndArgs args)
        {
            ToggleBuffState(false);
        }

        void Update()
        {
            UpdateRandomIdleAnim();
        }

        public void UpdateBuffState()
        {
            ToggleBuffState(Singleton<SchoolMaster.SchoolMasterCtrl>.Instance._IsSchoolMasterWorking);
        }

        public void ToggleBuffState(bool isBuff)
        {
            _Buff.gameObject.SetActive(isBuff);
            // The animator speed is 2 while buffed and 1 otherwise; the school master events call
            // this directly, without the preparing check.
            _Animator.speed = isBuff ? 2 : 1;
        }
    }
}
