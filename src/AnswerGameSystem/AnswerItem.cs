/*
 * Drives the clickable quiz entry tile: it shows the locked or unlocked look, the remaining plays
 * as "remain/limit", and a cooldown countdown. A click is routed by priority: a locked tile opens
 * the unlock pop, no plays left opens a supplement pop, an active cooldown shows a message, and
 * otherwise the hang-up window closes and AnswerGameCtrl.StartGame runs. The tile's fields are
 * refreshed from AnswerGameCtrl through events subscribed in OnEnable and removed in OnDisable,
 * with the per-second event keeping the countdown current.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace AnswerGameSystem
{
    public class AnswerItem : GameBase
    {
        public TextMeshProUGUI TimeLimit;
        public Text lockText;
        public Transform lockShow;
        public Transform unlockShow;
        /// <summary>
        /// Starts locked until UpdateLockState runs, so a click before the first refresh opens the
        /// unlock pop.
        /// </summary>
        private bool isLocked = true;
        public DisplayChildSwitchTool DifIconStyle;
        public Transform _CD_Node;
        public Image _CD_Fill;
        public Text _CD_Text;

        public Animator _ShinyAnim;

        /// <summary>
        /// Cached cooldown seconds from the latest UpdateCD, read by OnClick.
        /// </summary>
        private int CD;
        
        private int CDMax => Singleton<LocalConfigsCtrl>.Instance._GameConfig.PerAnserCD;

        private UIButton _Button;
        protected override void OnAwake()
        {
            _Button= GetComponent<UIButton>();
            _Button.onClick.AddListener(OnClick);
        }

        /// <summary>
        /// The order of checks matters: a locked tile never reaches the play checks, and the
        /// cooldown message appears only when plays remain.
        /// </summary>
        void OnClick()
        {
            if (isLocked)
            {
                PopStudentUnlock();
            }
            else if(remain<=0)
            {
                PopSupplement();
            }
            else if (CD > 0)
            {
                UIRoot.Instance.ShowMessageCenter("Answer.1001".ToLanguage());
            }
            else
            {
                MonoSingleton<GameViewManager>.Instance.CloseWindow(GameViewName.GameView_HangUp);
                Singleton<AnswerGameCtrl>.Instance.StartGame();
            }
        }

        void PopStudentUnlock()
        {
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_AnswerUnlock>(PopWindowName.Pop_AnswerUnlock);
        }

        /// <summary>
        /// Once every student threshold bonus has been earned, the plain supplement pop opens;
        /// otherwise the student-based one opens.
        /// </summary>
        void PopSupplement()
        {
            if (hasGetAllStudentLimitTimesBonus)
            {
                MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_AnswerSupplement>(PopWindowName.Pop_AnswerSupplement);
            }
            else
            {
                MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_AnswerSupplementByStudent>(PopWindowName
                    .Pop_AnswerSupplementByStudent);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Refreshing before subscribing ensures the tile shows current values as soon as it is
            // enabled.
            UpdateItem();
            EventCentre.AddListener(GameEventType.OnGetStudent_NoArgs, UpdateLockState);
            EventCentre.AddListener(GameEventType.OnGetStudent_NoArgs, RefreshAnswerLimitTimes);
            EventCentre.AddListener(GameEventType.AnswerSupplement_NoArgs, RefreshAnswerLimitTimes);
  
            EventCentre.AddListener(GameEventType.PerSecond_NoArgs, UpdateCD);
            EventCentre.AddListener(GameEventType.OnGetAnswerBonus_NoArgs, UpdateItem);
            EventCentre.AddListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            EventCentre.RemoveListener(GameEventType.OnGetStudent_NoArgs, UpdateLockState);
            EventCentre.RemoveListener(GameEventType.OnGetStudent_NoArgs, RefreshAnswerLimitTimes);
            EventCentre.RemoveListener(GameEventType.AnswerSupplement_NoArgs, RefreshAnswerLimitTimes);
            EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, UpdateCD);
            EventCentre.RemoveListener(GameEventType.OnGetAnswerBonus_NoArgs, UpdateItem);
            EventCentre.RemoveListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
        }

        void OnCharacterLevelUp(OnCharacterLevelUpArgs args)
        {
            RefreshAnswerLimitTimes();
        }

        /// <summary>
        /// Plays are refreshed before the cooldown because UpdateCD reads `remain`.
        /// </summary>
        void UpdateItem()
        {
            UpdateLockState();
            RefreshAnswerLimitTimes();
            UpdateCD();
        }

        /// <summary>
        /// `remain` is not clamped here, so it can go below zero, unlike
        /// AnswerGameCtrl.GetAnswerTimesRemain.
        /// </summary>
        private int limit,remain;
        private bool hasGetAllStudentLimitTimesBonus;
        public void RefreshAnswerLimitTimes()
        {
            limit = Singleton<AnswerGameCtrl>.Instance.GetTimesLimitTotal();

            // True when the count of thresholds met equals the number of configured thresholds.
            hasGetAllStudentLimitTimesBonus = (Singleton<AnswerGameCtrl>.Instance.GetTimesLimitBonusFromCollectStudent() == Singleton<LocalConfigsCtrl>.Instance._GameConfig.AnswerLimitPerday_OverStudentBonus.Length);
            remain = limit - Singleton<AnswerGameCtrl>.Instance.GetTimesUsed();
            TimeLimit.text = string.Format("{0}/{1}", remain, limit);
            // Display index 0 is used while plays remain, index 1 when none are left.
            DifIconStyle.Display(remain > 0 ? 0 : 1);
        }

        void UpdateLockState()
        {
            int needStudentCount = Singleton<LocalConfigsCtrl>.Instance._GameConfig.AnswerNeedStudent;
            int collectStudentCount =
                Singleton<LocalDataCtrl>.Instance._PlayerData.studentTotal.Count;
            // With 8 students needed and 5 collected, the label asks for 3 more.
            int studentRemain = needStudentCount - collectStudentCount;
            if (studentRemain>0)
            {
                lockText.text = string.Format("还需{0}人解锁",studentRemain);
                isLocked = true;
            }
            else
            {
                isLocked = false;
            }

            lockShow.gameObject.SetActive(isLocked);
            unlockShow.gameObject.SetActive(!isLocked);
        }

        void UpdateCD()
        {
            CD = Singleton<AnswerGameCtrl>.Instance.GetColdTimeRemain();
            // The countdown node is shown only when a cooldown is running and plays remain.
            if (CD > 0&&remain>0)
            {
                _CD_Node.gameObject.SetActive(true);
                _CD_Text.text = $"正在收作业\n{ConvertStrSecond2Minu(CD)}";
            }
            else
            {
                _CD_Node.gameObject.SetActive(false);
            }
            _CD_Fill.fillAmount = 1;
            // "Shiny" is set whenever the cooldown is over, whether or not plays remain.
            _ShinyAnim.SetBool("Shiny",CD<=0);
        }

        /// <summary>
        /// Formats seconds as zero-padded minutes and seconds: 125 gives "02:05"; minutes are not
        /// capped at 59.
        /// </summary>
        private static string ConvertStrSecond2Minu(int second)
        {
            string Minute = (second / 60).ToString().PadLeft(2, '0');
            string Second = (second % 60).ToString().PadLeft(2, '0');
            string str = $"{Minute}:{Second}";
            return str;
        }
    }
}
