/*
 * Pop that offers extra digs for a rewarded ad. On enable it shows the configured reward amount. A
 * click plays the ad, whose completion adds the digs through AddHandleTimes and closes the pop.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Excavate
{
    public class Pop_ExcavateAddTriggerTimes : PopWindowBase
    {
        public UIButton _AddTimes;
        public UnityEngine.UI.Text _Introduce;
        int _AddTimesConfig => Singleton<LocalConfigsCtrl>.Instance._GameConfig.ExcavateHandleTimesReward;
        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateText();
            // Removed again in OnDisable, so reopening does not stack click listeners.
            _AddTimes.onClick.AddListener(OnClickAddTimes);
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            _AddTimes.onClick.RemoveListener(OnClickAddTimes);
        }
        void UpdateText()
        {
            _Introduce.text = $"挖掘次数+{_AddTimesConfig}";
        }
        void OnClickAddTimes()
        {
            void AddTimes()
            {
                // Runs only from the ad's reward callback, and the amount is still clamped to the
                // dig cap.
                Singleton<ExcavateGameCtrl>.Instance.AddHandleTimes(_AddTimesConfig);
                Close();
            }
            Singleton<AdPlayManager>.Instance.PlayReward(AddTimes, new PlayRewardArgs() { _EventValueID_Format = "GA.1001.EventValue.1018" });
        }
    }
}
