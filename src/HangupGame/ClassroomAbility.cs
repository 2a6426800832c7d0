/*
 * Drives one upgradeable classroom ability button identified by _ItemID. At awake it finds its
 * render and button, loads the item config and current cost, and hands itself to the render. While
 * enabled, it greys the icon when learn points fall short of the cost and locks the item while the
 * controller still reports an unlock need. Clicking an unlocked item asks ClassroomAbilityCtrl for
 * a level-up, and the resulting level-up event refreshes the cost, text and effect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace HangupGame
{
    [RequireComponent(typeof(ClassroomAbilityRender))]
    public class ClassroomAbility : GameBase
    {
        public int _ItemID;
        /// <summary>
        /// Replaced in Init by the UIButton on the same GameObject, so an inspector value does not
        /// survive.
        /// </summary>
        public UIButton _Button;

        public bool _IsLocked { get; protected set; }
        public IClassroomAbilityRender _Render { get; private set; }
        
        public HangupItemConfig _ItemConfig { get; private set; }
        /// <summary>
        /// Holds the level-up cost as a decimal string, compared against learn points through
        /// BigDecimal.
        /// </summary>
        private string _Consume { get; set; }

        protected override void OnAwake()
        {
            Init();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            AddListener();
            // Refreshing on each enable catches changes made while disabled, because the listeners
            // are removed then.
            UpdateConsumeState();
            UpdateLockState();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            RemoveListener();
        }

        private void Init()
        {
            _Render = GetComponent<IClassroomAbilityRender>();
            _Button = GetComponent<UIButton>();
            InitItem();
            _Render.Init(this);
        }

        private void InitItem()
        {
            _ItemConfig = Singleton<LocalConfigsCtrl>.Instance._HangupItemConfigs.Get(_ItemID);
            _Consume = ClassroomAbilityCtrl.Instance.GetItemLvUpConsume(_ItemID);
        }

        private void AddListener()
        {
            _Button.onClick.AddListener(OnClickButton);
            EventCentre.AddListener(GameEventType.PerSecond_NoArgs, UpdateConsumeState);
            // Every item's level-up refreshes the grey state here, while OnItemLvUp below acts
            // only on this item's own event.
            EventCentre.AddListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnSomeItemLvUp);
            EventCentre.AddListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnItemLvUp);
            RegisteUnlockListener();
        }

        private void RemoveListener()
        {
            _Button.onClick.RemoveListener(OnClickButton);
            EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs, UpdateConsumeState);
            EventCentre.RemoveListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnSomeItemLvUp);
            EventCentre.RemoveListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnItemLvUp);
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

        protected virtual void UpdateLockState()
        {
            // The item stays locked while the controller reports a positive number still needed;
            // zero or less unlocks it.
            _IsLocked = ClassroomAbilityCtrl.Instance.ItemUnlockNeed(_ItemID) > 0;
            _Render.UpdateLockState();
            // Also shows or hides the matching panel item, so a locked ability has no moving game
            // item.
            ToggleGameItemEnable();
        }

        protected virtual void OnClickButton()
        { 
            if (!_IsLocked)
            {
                // The step size comes from the game config rather than being fixed at one.
                LevelUp(Singleton<LocalConfigsCtrl>.Instance._GameConfig.m_HangupLevelUpTimes);
                return;
            }
            _Render.ClickLockedItem();
        }

        private bool PayForLevelUp()
        {
            _Consume = ClassroomAbilityCtrl.Instance.GetItemLvUpConsume(_ItemID);
            var payed = PlayerDataCtrl.Instance.AppendLearnPoint(_Consume.Insert(0, "-"), false);
            if (!payed)
            {
                UIRoot.Instance.ShowMessageCenter(ExtendMethod.ToLanguage("Msg_HangUpGame_Classroom_ItemLvUpFail_NeedResource"));
            }
            return payed;
        }

        public void LevelUp(int lvUp, bool forceUp = false)
        {
            ClassroomAbilityCtrl.Instance.LevelUp(_ItemID, lvUp, forceUp);
        }

        private void OnItemLvUp(OnItemLvUpArgs args)
        {
            if (args.itemID != _ItemID.ToString()) return;
            _Consume = ClassroomAbilityCtrl.Instance.GetItemLvUpConsume(_ItemID);
            _Render.UpdateItemText();
            _Render.PlayLevelUpEffect();

            // Levels that are multiples of 10 open the bonus popup: level 20 opens it, 21 does
            // not. A level string that fails to parse takes the fallback 1 and never opens it.
            if (args.itemLv.ToInt(1) % 10 == 0)
            {
                MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_LvUpBonus>(PopWindowName.Pop_LvUpBonus).UpdateField(this);
            }
        }

        private void OnSomeItemLvUp(OnItemLvUpArgs args)
        {
            UpdateConsumeState();
        }

        private void UpdateConsumeState()
        {
            // Turns grey when learn points are below the cost, for example 900 points against a
            // cost of 1000.
            _Render.SetIconGrey(!BigDecimal.IsBiggerOrEqualThan(PlayerDataCtrl.Instance.LearnPoint, _Consume));
        }

        public void ToggleGameItemEnable()
        {
            // Returns null when no panel is enabled, in which case visibility is left alone.
            var gameItem = ClassroomGameItemPanel.Find(_ItemID.ToString());
            if(null != gameItem)
            {
                gameItem.ToggleVisible(!_IsLocked);
            }
        }
    }
}
