/*
 * Hosts the teacher detail popup and keeps one snapshot of a teacher's data for its sub-pages.
 * Setting an ID, opening the window, or an unlock or level-up event for that same teacher runs
 * UpdatePage. UpdatePage reloads data from TeacherCharacterCtrl, simulates a level-up, picks a
 * page state and then asks every sub-page to render. Sub-pages read the cached properties and
 * _PageState from this window instead of querying the controller, so the cache must be filled
 * before OnRender runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Teacher
{
    public class Pop_TeacherInfo : PopWindowBase
    {
        /// <summary>
        /// Sub-pages get this window as their base in Init and are rendered in array order on every
        /// refresh.
        /// </summary>
        public TeacherInfoSubPage_Mono[] _PagesGroup;
        public TeacherInfo_PageState _PageState;

        public TeacherCharacterData _Data { get; private set; }
        public TeacherCharacterConfig _Config { get; private set; }
        public LevelData _CurrentLvDataCache { get; private set; }
        public LevelData _NextLvDataCache { get; private set; }
        public bool _Lv0 { get; private set; }
        public bool _MaxLevel { get; private set; }
        public LevelUpResult _SimulateLevelUpCurrent { get; private set; }
        public int _LevelUpCdReamin { get; private set; }


        public string _TeacherID;

        public override void Init(PopWindowName Name)
        {
            base.Init(Name);
            if (_PagesGroup != null)
            {
                foreach (var group in _PagesGroup)
                {
                    group.Init(this);
                }
            }
        }

        public override void Open()
        {
            base.Open();
            UpdatePage();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The prepare point and star panels float above the popup while it is enabled and are
            // restored in OnDisable.
            DataPannel<PreparePoint>.FloatStarPannel(true);
            DataPannel<StarPannel>.FloatStarPannel(true);

            // Listeners are paired with removals in OnDisable, so a hidden popup ignores teacher
            // events.
            EventCentre.AddListener<OnTeacherUnlockedArgs>(GameEventType.OnTeacherUnlocked, OnTeacherUnlocked);
            EventCentre.AddListener<OnTeacherLevelUpArgs>(GameEventType.OnTeacherLevelUp, OnTeacherLevelUp);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            DataPannel<PreparePoint>.FloatStarPannel(false);
            DataPannel<StarPannel>.FloatStarPannel(false);
            EventCentre.RemoveListener<OnTeacherUnlockedArgs>(GameEventType.OnTeacherUnlocked, OnTeacherUnlocked);
            EventCentre.RemoveListener<OnTeacherLevelUpArgs>(GameEventType.OnTeacherLevelUp, OnTeacherLevelUp);
        }

        void OnTeacherUnlocked(OnTeacherUnlockedArgs args)
        {
            if (args.TeacherID == _TeacherID)
            {
                UpdatePage();
            }
        }

        void OnTeacherLevelUp(OnTeacherLevelUpArgs args)
        {
            if (args.TeacherID == _TeacherID)
            {
                UpdatePage();
            }
        }

        public void SetID(string configID)
        {
            _TeacherID = configID;
            UpdatePage();
        }

        public void UpdatePage()
        {
            // Nothing is loaded until an ID has been set; with an empty ID the sub-pages keep
            // their last render.
            if (string.IsNullOrEmpty(_TeacherID))
            {
                return;
            }

            // Order matters: the simulation needs _Data, and the page state needs both the cached
            // flags and the simulation result.
            ReloadData();
            SimulateLevelUp();
            UdpatePageState();
        }

        void ReloadData()
        {
            if (string.IsNullOrEmpty(_TeacherID))
            {
                return;
            }

            _Data = Singleton<TeacherCharacterCtrl>.Instance.FindState(_TeacherID);
            _Config = Singleton<TeacherCharacterCtrl>.Instance.FindConfig(_TeacherID);
            _CurrentLvDataCache = Singleton<TeacherCharacterCtrl>.Instance.GetTeacherLevelData(_TeacherID);
            // _Data must be non-null here, because its ID feeds the next-level and max-level
            // lookups and its Lv sets the level 0 flag.
            _NextLvDataCache = Singleton<TeacherCharacterCtrl>.Instance.GetTeacherNextLevelData(_Data.ID);
            _Lv0 = _Data.Lv <= 0;
            _MaxLevel = Singleton<TeacherCharacterCtrl>.Instance.IsMaxLevel(_Data.ID);
            _LevelUpCdReamin = Singleton<TeacherCharacterCtrl>.Instance.CheckLvUpCdRemain(_TeacherID);
        }

        void SimulateLevelUp()
        {
            LevelUpResult levelUpResult = _SimulateLevelUpCurrent;
            // The stored result is later compared with Fail_GlobalLvLimit here and with the
            // payment failures by the button sub-page.
            Singleton<TeacherCharacterCtrl>.Instance.SimulateLevelUpResult(_Data.ID, false, out levelUpResult);
            _SimulateLevelUpCurrent = levelUpResult;
        }

        void ConsidePageState()
        {
            // States are checked by priority and the first match wins: max level, global level
            // limit, level 0, locked, then cooldown, falling back to Basic. For example a level 0
            // teacher blocked by the global limit shows LevelupLimited, not Lv_0.
            _PageState = TeacherInfo_PageState.Basic;

            if (_MaxLevel)
            {
                _PageState = TeacherInfo_PageState.MaxLv;
                return;
            }

            if (_SimulateLevelUpCurrent == LevelUpResult.Fail_GlobalLvLimit)
            {
                _PageState = TeacherInfo_PageState.LevelupLimited;
                return;
            }

            if (_Lv0)
            {
                _PageState = TeacherInfo_PageState.Lv_0;
                return;
            }

            if (!_Data.IsUnlock)
            {
                _PageState = TeacherInfo_PageState.Locked;
                return;
            }

            if (_LevelUpCdReamin > 0)
            {
                _PageState = TeacherInfo_PageState.LevelupCD;
            }
        }

        private void UdpatePageState()
        {
            ConsidePageState();

            // Rendering happens only after the state is decided, so each sub-page sees the same
            // state.
            foreach (var page in _PagesGroup)
            {
                page.OnRender();
            }
        }
    }
}
