/*
 * Pop opened when no plays remain. Open shows the ad bonus amount, and the button closes the pop
 * and then plays a rewarded ad whose callback adds and saves the extra plays.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Excavate
{
    public class Pop_ExcavateGameTimesAdd : PopWindowBase
    {
        public UIButton _OK;
        public UnityEngine.UI.Text _Introduce;
        public string _TeacherID { get; set; }
        public override void Init(PopWindowName Name)
        {
            base.Init(Name);
            // Added in Init rather than on enable, so it is registered once per window
            // initialization.
            _OK.onClick.AddListener(OnClickButton);
        }
        public override void Open()
        {
            base.Open();
            _Introduce.text = string.Format(ExtendMethod.ToLanguage("UI_PopExcavateGameTimesAdd_Introduce_Format1"), Singleton<ExcavateGameCtrl>.Instance.GetAdGameTimesBonus());
        }
        protected override void OnClose()
        {
            base.OnClose();
        }
        private void OnClickButton()
        {
            Close();
            // The pop closes before the ad starts, and the plays are only added if the reward
            // callback runs.
            Singleton<AdPlayManager>.Instance.PlayReward(() => { Singleton<ExcavateGameCtrl>.Instance.AddGameTimes(); }, new PlayRewardArgs() { _EventValueID_Format = "GA.1001.EventValue.1014" });
        }
    }
}
