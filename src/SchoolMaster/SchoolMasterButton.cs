/*
 * Keeps the school master button's on marker and countdown text in step with the controller, and
 * opens a school master pop-up on click. While enabled it refreshes once on enable, every second,
 * and on each work start, work end and time-added event; every path goes through UpdateState,
 * which reads the controller each time rather than the event arguments.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SchoolMaster
{

    public class SchoolMasterButton : MonoBehaviour
    {
        public UIButton _ButtonTrigger;
        public Transform _ShownIsOn;
        public TextMeshProUGUI _CountDown;

        private void Awake()
        {
            // The click handler is added once in Awake, while the event listeners follow OnEnable
            // and OnDisable so a hidden button does no per-second work.
            _ButtonTrigger.onClick.AddListener(OnClickButton);
        }
        private void OnEnable()
        {
            UpdateState();
            EventCentre.AddListener<SchoolMasterWorkStartArgs>(GameEventType.SchoolMasterWorkStart, OnSchoolMasterWorkStart);
            EventCentre.AddListener<SchoolMasterWorkEndArgs>(GameEventType.SchoolMasterWorkEnd, OnSchoolMasterWorkEnd);

            EventCentre.AddListener<SchoolMasterAddTimeArgs>(GameEventType.SchoolMasterAddTime, OnSchoolMasterAddTime);

            EventCentre.AddListener(GameEventType.PerSecond_NoArgs, UpdateState);
        }
        private void OnDisable()
        {
            EventCentre.RemoveListener<SchoolMasterWorkStartArgs>(GameEventType.SchoolMasterWorkStart, OnSchoolMasterWorkStart);
            EventCentre.RemoveListener<SchoolMasterWorkEndArgs>(GameEventType.SchoolMasterWorkEnd, OnSchoolMasterWorkEnd);

            EventCentre.RemoveListener<SchoolMasterAddTimeArgs>(GameEventType.SchoolMasterAddTime, OnSchoolMasterAddTime);

            EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, UpdateState);
        }

        void OnSchoolMasterWorkStart(SchoolMasterWorkStartArgs args)
        {
            UpdateState();
        }
        void OnSchoolMasterWorkEnd(SchoolMasterWorkEndArgs args)
        {
            UpdateState();
        }
        void OnSchoolMasterAddTime(SchoolMasterAddTimeArgs args)
        {
            UpdateState();
        }

        void OnClickButton()
        {
            // Google Play builds open a separate pop-up window; every other channel gets the
            // default one.
            if (ChannelString.GetChannelID() == ChannelType.GooglePlay)
            {
                MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_OpenSchoolMasterGP>(PopWindowName.Pop_OpenSchoolMasterGP);
                return;
            }
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_OpenSchoolMaster>(PopWindowName.Pop_OpenSchoolMaster);
        }
        void UpdateState()
        {
            _ShownIsOn.gameObject.SetActive(Singleton<SchoolMasterCtrl>.Instance.StillWork);
            // The eternal flag takes priority over the countdown, so the text can show ∞ while the
            // marker, which follows StillWork alone, is hidden.
            if (Singleton<SchoolMasterCtrl>.Instance._State._IsEternalSchoolMaster)
            {
                _CountDown.text = "∞";
                return;
            }
            _CountDown.text = Singleton<SchoolMasterCtrl>.Instance.GetCountDown().ToMinSecond();
        }
    }

}
