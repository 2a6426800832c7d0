/*
 * Renders the level-up button area and runs the level-up attempt. OnRender reads the popup's
 * cached max flag, cooldown, cost and simulated result to show or hide the cost, then picks a
 * button layout by page state. Clicking calls TryLevelUp and routes failures to the cooldown
 * popup, a message or the shop.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Teacher
{
    public class TeacherInfo_Button : TeacherInfoSubPage_Mono
    {
        public UIButton _LevelUpBtn;
        public Text _LevelUpBtnText;
        public Text _ConsumeText;
        public Emoji.Icon _ConsumeIcon;
        public DisplayChildSwitchTool _DiffButton;
        public DisplayChildSwitchTool _DiffLevelMax;

        protected override void OnInit()
        {
            _LevelUpBtn.onClick.AddListener(LevelUp);
        }

        void ShowButton_Lv0()
        {
            // Layout 0 is the active button, reused for both recruiting and levelling with
            // different labels; layout 1 is the cooldown view and layout 2 the limited or maxed
            // view.
            _DiffButton.Display(0);
            _LevelUpBtnText.text = "招募";
        }

        void ShowButton_LvUp()
        {
            _DiffButton.Display(0);
            _LevelUpBtnText.text = "升级";
        }

        void ShowButton_LvUpLimited()
        {
            _DiffButton.Display(2);
        }

        void ShowButton_Max()
        {
            _DiffButton.Display(2);
            _ConsumeText.gameObject.SetActive(false);
        }

        void ShowButton_CD()
        {
            _DiffButton.Display(1);
        }

        public override void OnRender()
        {
            // At max level the alternate max layout is shown and the rest of the method is
            // skipped.
            if (_BasePage._MaxLevel)
            {
                _DiffLevelMax.Display(1);
                return;
            }
            else
            {
                _DiffLevelMax.Display(0);

                // The cost shows only when no cooldown remains and the cost parses to a value
                // above zero; otherwise both the text and the icon are hidden.
                if (!(_BasePage._LevelUpCdReamin > 0)
                    && ExtendMethod.ToInt(_BasePage._CurrentLvDataCache.Consume) > 0)
                {
                    _ConsumeText.gameObject.SetActive(true);
                    _ConsumeIcon.gameObject.SetActive(true);

                    // The cost turns red when the simulation reports the player cannot pay prepare
                    // points or star points.
                    if (_BasePage._SimulateLevelUpCurrent == LevelUpResult.Fail_PayPreparePoint
                        || _BasePage._SimulateLevelUpCurrent == LevelUpResult.Fail_PayStarPoint)
                    {
                        _ConsumeText.text = $"<Color=red>{_BasePage._CurrentLvDataCache.Consume}</Color>";
                    }
                    else
                    {
                        _ConsumeText.text = _BasePage._CurrentLvDataCache.Consume;
                    }
                }
                else
                {
                    _ConsumeText.gameObject.SetActive(false);
                    _ConsumeIcon.gameObject.SetActive(false);
                }
            }

            // The Locked state has no case, so the button keeps whichever layout was last
            // displayed.
            switch (_PageState)
            {
                case TeacherInfo_PageState.Lv_0:
                    ShowButton_Lv0();
                    break;
                case TeacherInfo_PageState.LevelupCD:
                    ShowButton_CD();
                    break;
                case TeacherInfo_PageState.Basic:
                    ShowButton_LvUp();
                    break;
                case TeacherInfo_PageState.MaxLv:
                    ShowButton_Max();
                    break;
                case TeacherInfo_PageState.LevelupLimited:
                    ShowButton_LvUpLimited();
                    break;
            }
        }

        void LevelUp()
        {
            LevelUpResult result = Singleton<TeacherCharacterCtrl>.Instance.TryLevelUp(_TeacherID);
            // On Fail_CD the popup closes in favour of the clear-cooldown window, which is told
            // the teacher ID and reopens the detail popup once it closes.
            if (result == LevelUpResult.Fail_CD)
            {
                Pop_ClearLeveUpCD window =
                    MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_ClearLeveUpCD>(PopWindowName
                        .Pop_ClearLeveUpCD);
                window._TeacherID = _TeacherID;
                window.onCloseDoOnce.AddListener(() =>
                {
                    MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_TeacherInfo>(PopWindowName
                        .Pop_TeacherInfo);
                });
                _BasePage.Close();
            }
            else if (result != LevelUpResult.Suc)
            {
                Singleton<TeacherCharacterCtrl>.Instance.ShowMessageWithResult(result);
            }

            // Missing prepare points also opens the shop on the bulb section, after the message
            // has been shown.
            if (result == LevelUpResult.Fail_PayPreparePoint)
            {
                var window = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Shop>(PopWindowName.Pop_Shop);
                window.SetOrder(Pop_Shop_Order.Bulb);
                _BasePage.Close();
            }
        }
    }
}
