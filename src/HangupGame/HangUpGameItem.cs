/*
 * Runs one upgradable entry in the idle game, which levels an item by spending learn points. On
 * awake it loads the item's config and current level-up cost, then passes itself to its render.
 * While enabled it listens for button clicks, a per-second tick and item level-up broadcasts,
 * greying the icon when learn points are below the cached cost, and it listens for an unlock event
 * to recompute the lock state. A click on an unlocked entry runs LevelUp, which pays level by
 * level until points run out or the level cap is reached, then broadcasts, saves, refreshes the
 * render and may open a bonus popup. The lock state also shows or hides the matching
 * TeacherGameItem.
 */
using System;
using System.Numerics;
using DG.Tweening;
using TMPro;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using Teacher.Professional;

namespace HangupGame
{
    /// <summary>
    /// 挂机游戏条目
    /// </summary>
    [RequireComponent(typeof(HangUpGameItemRender))]
    public class HangUpGameItem : GameBase
    {
        /// <summary>
        /// Key for the config, cost, state and unlock lookups; it must already be set when Awake
        /// runs, because InitItem reads it there.
        /// </summary>
        public int _ItemID;
        public UIButton _Button;
        /// <summary>
        /// Set from ItemUnlockNeed in the base class; subclasses may derive it by another rule.
        /// </summary>
        public bool _IsLocked { get; protected set; }

        public IHangUpGameItemRender _Render { get; private set; }
        public HangupItemConfig _ItemConfig { get; private set; }
        /// <summary>
        /// Cached level-up cost as a numeric string, refreshed on init, before each payment and
        /// after each successful level-up; UpdateConsumeState compares learn points against it.
        /// </summary>
        private string _Consume { get; set; }
        /// <summary>
        /// Level state taken from GameItemCtrl at the start of LevelUp; LevelUp writes the new
        /// level into its lv string.
        /// </summary>
        private HangupItemState _ItemState { get; set; }

        #region Init
        protected override void OnAwake()
        {
            Init();
        }


        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // The render must sit on the same GameObject; RequireComponent adds
            // HangUpGameItemRender, which implements the interface.
            _Render = GetComponent<IHangUpGameItemRender>();
            _Button = GetComponent<UIButton>();
            // Config and cost are loaded before the render initialises, because the render reads
            // _ItemConfig in Init.
            InitItem();
            _Render.Init(this);
        }

        private void InitItem()
        {
            _ItemConfig = Singleton<LocalConfigsCtrl>.Instance._HangupItemConfigs.Get(_ItemID);
            _Consume = Singleton<GameItemCtrl>.Instance.GetItemLvUpConsume(_ItemID);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            AddListener();
            // Refreshes the grey and lock display at once, so it does not wait for the next tick
            // or event.
            UpdateConsumeState();
            UpdateLockState();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            RemoveListener();
        }

        private void AddListener()
        {
            _Button.onClick.AddListener(OnClickButton);

            EventCentre.AddListener(GameEventType.PerSecond_NoArgs, UpdateConsumeState);
            EventCentre.AddListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnSomeItemLvUp);
            // Virtual so that a subclass can unlock on a different event; RemoveUnlockListener
            // must remove the same one.
            RegisteUnlockListener();
        }

        private void RemoveListener()
        {
            _Button.onClick.RemoveListener(OnClickButton);

            EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, UpdateConsumeState);
            EventCentre.RemoveListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnSomeItemLvUp);
            RemoveUnlockListener();
        }

        protected virtual void RegisteUnlockListener()
        {
            EventCentre.AddListener(GameEventType.OnGetStudent_NoArgs, UpdateLockState);
        }

        protected virtual void RemoveUnlockListener()
        {
            EventCentre.RemoveListener(GameEventType.OnGetStudent_NoArgs, UpdateLockState);
        }

        #endregion

        #region Unlock

        protected virtual void UpdateLockState()
        {
            // For example, a need of 3 locks the item, and 0 or less unlocks it.
            _IsLocked = Singleton<GameItemCtrl>.Instance.ItemUnlockNeed(_ItemID) > 0;
            _Render.UpdateLockState();
            // Keeps the scene object for this item hidden while the entry is locked.
            ToggleGameItemEnable();
        }
        #endregion

        #region Button


        /// <summary>
        /// button按钮监听
        /// </summary>
        protected virtual void OnClickButton()
        {
            if (!_IsLocked)
            {
                // An unlocked click levels up by the configured batch count and pays for each
                // level.
                LevelUp(Singleton<LocalConfigsCtrl>.Instance._GameConfig.m_HangupLevelUpTimes, true);
                return;
            }
            _Render.ClickLockedItem();
        }

        #endregion
        #region LevelUp

        /// <summary>
        /// 支付每次升级的代价
        /// </summary>
        /// <returns></returns>
        private bool PayForLevelUp()
        {
            _Consume = Singleton<GameItemCtrl>.Instance.GetItemLvUpConsume(_ItemID);
            // Negates the cost by putting a minus sign in front of the string, so "1500" becomes
            // "-1500"; a false result stops the loop in LevelUp.
            return Singleton<PlayerDataCtrl>.Instance.AppendLearnPoint(_Consume.Insert(0, "-"), false);
        }

        /// <summary>
        /// 升级
        /// </summary>
        /// <param name="lvUp"></param>
        /// <param name="pay"></param>
        public void LevelUp(int lvUp, bool pay)
        {
            // Ensures at least one level, even when lvUp is zero or negative.
            int times = Mathf.Max(1, lvUp);

            _ItemState = Singleton<GameItemCtrl>.Instance.GetItemState(_ItemID);
            int currentLv = int.Parse(_ItemState.lv);

            string limitStr = Singleton<TeacherProfessionalCtrl>.Instance.TpcGlobal().PLimitItemLevel;
            // The cap applies only when the limit string parses as an integer; otherwise there is
            // no cap.
            if (!string.IsNullOrEmpty(limitStr) && int.TryParse(limitStr, out int limit))
            {
                if (currentLv >= limit)
                {
                    UIRoot.Instance.ShowMessageCenter("需要提升教师职称才能继续升级");
                    return;
                }
                // For example, at level 47 with limit 50, a request for 10 levels becomes 3; at
                // level 50 the method shows the message and changes nothing.
                times = Mathf.Min(times, limit - currentLv);
            }

            int lvUpTimes = 0;

            if (pay)
            {
                // Each level is paid for separately: the cost is read again before each payment,
                // and the level is written after each successful one.
                while (lvUpTimes < times)
                {
                    if (!PayForLevelUp())
                        break;
                    lvUpTimes++;
                    _ItemState.lv = (currentLv + lvUpTimes).ToString();
                }
            }
            else
            {
                // Without payment, the whole lvUp is applied in one step, so level 5 plus 3
                // becomes 8.
                _ItemState.lv = (currentLv + lvUp).ToString();
                lvUpTimes = lvUp;
            }

            // When no payment succeeded, nothing is broadcast or saved.
            if (lvUpTimes == 0)
                return;

            AfterLevelUpSuc();
        }

        /// <summary>
        /// 升级成功之后
        /// </summary>
        private void AfterLevelUpSuc()
        {
            _Consume = Singleton<GameItemCtrl>.Instance.GetItemLvUpConsume(_ItemID);

            // Reads the level again from GameItemCtrl instead of using _ItemState.
            int itemLv = int.Parse(Singleton<GameItemCtrl>.Instance.GetItemState(_ItemID).lv);
            //更新升级数据
            EventCentre.Broadcast(GameEventType.OnItemLvUp, new OnItemLvUpArgs() { itemID = _ItemID.ToString(), itemLv = itemLv.ToString() });
            // Saves after the broadcast, so that listeners' changes are saved as well.
            Singleton<LocalDataCtrl>.Instance.SavePlayState();

            //刷新按钮消耗状态
            _Render.UpdateItemText();
            _Render.PlayLevelUpEffect();

            // Only the final level is checked, so reaching 10 or 20 opens the popup, but a batch
            // from 8 to 12 does not.
            if (itemLv % 10 == 0)
            {
                MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_LvUpBonus>(PopWindowName.Pop_LvUpBonus).UpdateField(this);
            }
        }
        #endregion

        #region Event

        /// <summary>
        /// Any item's level-up can change learn points, so every entry checks its grey state again.
        /// </summary>
        private void OnSomeItemLvUp(OnItemLvUpArgs args)
        {
            UpdateConsumeState();
        }

        /// <summary>
        /// 循环检测动态更新按钮状态
        /// </summary>
        private void UpdateConsumeState()
        {
            // The icon turns grey when learn points are below the cached cost.
            _Render.SetIconGrey(!Singleton<PlayerDataCtrl>.Instance.LearnPoint.IsBiggerOrEqualThan(_Consume));
        }

        #endregion

        public void ToggleGameItemEnable()
        {
            // Does nothing when no teacher object is registered under this item's id string.
            var teacher = TeacherGameItemPanel.Find(_ItemID.ToString());
            if (null != teacher)
                teacher.ToggleVisible(!_IsLocked);
        }
    }
}
