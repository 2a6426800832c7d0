/*
 * Drives a slide-out side menu: a toggle plays the panel's appear or hide animation, and a mask
 * click closes it. Each menu button hides the panel before opening its pop-up window through
 * PopWindowManager. Handlers are added in OnEnable and removed in OnDisable. The notification
 * button and its badge are refreshed from LocalNotificationCtrl state on enable and on every
 * toggle change.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace HangupGame
{
    public class HangUpLeftPannel : MonoBehaviour
    {
        public UIToggle _Toggle;
        public Animator _PannelMoveAnim;
        public Button _Mask;

        public UIButton _Btn_Achieve;
        public UIButton _Btn_Sign;
        public UIButton _Btn_Mission;
        public UIButton _Btn_Shop;
        public UIButton _Btn_Setting;
        public UIButton _Btn_Notification;

        [Space]
        public Transform _NotificationNotice;

        private void OnEnable()
        {
            _Toggle.onValueChanged.AddListener(OnToggleValueChanged);
            _Mask.onClick.AddListener(HidePannel);

            _Btn_Achieve.onClick.AddListener(OpenAchieve);
            _Btn_Sign.onClick.AddListener(OpenSign);
            _Btn_Mission.onClick.AddListener(OpenMission);
            _Btn_Shop.onClick.AddListener(OpenShop);
            _Btn_Setting.onClick.AddListener(OpenSetting);
            _Btn_Notification.onClick.AddListener(Notification);

            UpdateNotificationVisible();
            // The shop button is visible only on the Google Play channel and hidden on every
            // other.
            if (ChannelString.GetChannelID() == ChannelType.GooglePlay)
			{
                _Btn_Shop.gameObject.SetActive(true);
			}
            else
            {
                _Btn_Shop.gameObject.SetActive(false);
            }
            
        }

        private void OnDisable()
        {
            // Removes exactly the handlers added in OnEnable, so enabling again does not register
            // each one twice.
            _Toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
            _Mask.onClick.RemoveListener(HidePannel);

            _Btn_Achieve.onClick.RemoveListener(OpenAchieve);
            _Btn_Sign.onClick.RemoveListener(OpenSign);
            _Btn_Mission.onClick.RemoveListener(OpenMission);
            _Btn_Shop.onClick.RemoveListener(OpenShop);
            _Btn_Setting.onClick.RemoveListener(OpenSetting);
            _Btn_Notification.onClick.RemoveListener(Notification);
        }

        private void OnToggleValueChanged(bool isOn)
        {
            // The string must match the name of the bool parameter in the animator controller.
            _PannelMoveAnim.SetBool("Appear", isOn);
            UpdateNotificationVisible();
        }
       
       
        private void ShowPannel()
        {
            _Toggle.Toggle(true);
        }
        private void HidePannel()
        {
            _Toggle.Toggle(false);
        }
        private void OpenAchieve()
        {
            HidePannel();
            // Achievements and missions share the Pop_Mission window; the call after OpenWindow
            // picks which part it shows.
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Mission>(PopWindowName.Pop_Mission).OpenAchieve();
        }
        private void OpenSign()
        {
            HidePannel();
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Sign>(PopWindowName.Pop_Sign);
        }
        private void OpenMission()
        {
            HidePannel();
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Mission>(PopWindowName.Pop_Mission).OpenMission();
        }
        private void OpenShop()
        {
            // Unlike the other buttons, the shop opens without hiding the panel first.
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Shop>(PopWindowName.Pop_Shop);
        }
        private void OpenSetting()
        {
            HidePannel();
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Setting>(PopWindowName.Pop_Setting);
        }

        void CheckNotificationBonus()
        {
            // The badge is shown while the controller's bonus flag is false.
            var bonusFlag = !Singleton<GameNotification.LocalNotificationCtrl>.Instance.GetBonusFlag();
            _NotificationNotice.gameObject.SetActive(bonusFlag);
        }
        private void UpdateNotificationVisible()
        {
            CheckNotificationBonus();

            var isOpen = Singleton<GameNotification.LocalNotificationCtrl>.Instance.IsOpen();
            // The notification button is hidden once the controller reports notifications open.
            _Btn_Notification.gameObject.SetActive(!isOpen);
        }
        private void Notification()
        {
            HidePannel();
            Singleton<GameNotification.LocalNotificationCtrl>.Instance.OpenNotificationPop(true);
        }
    }
}
