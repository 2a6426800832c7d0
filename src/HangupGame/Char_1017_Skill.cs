/*
 * Runs a repeating timed skill tied to the character whose ID is held in _CharacterID. At awake,
 * Char_1017_Skill builds a FullScreenHarvest, passes it the effect's PlayEffect as the callback,
 * and publishes itself through Instance. On enable, and on each level-up of that character, it
 * turns the skill on only when the owned level is above zero and pushes a cooldown from the
 * character bonus into the harvest. Every unpaused frame ticks the harvest timer, which counts
 * down and fires the callback when the hang-up window is open.
 */
using Character;
using UnityEngine;

namespace HangupGame
{
    public class Char_1017_Skill : GameBase
    {
        public Char_1017_Skill_Effect _Effect;

        private const string _CharacterID = "1017";
        /// <summary>
        /// Cached on the first lookup that finds the character; while it stays null, RefreshState
        /// returns early and the skill keeps whatever state it had.
        /// </summary>
        private OwnCharacterData _State;

        public static Char_1017_Skill Instance { get; private set; }
        public bool _IsSkillActive { get; private set; }
        public FullScreenHarvest _Skill { get; private set; }

        protected override void OnAwake()
        {
            // _Effect must be assigned before awake, because its PlayEffect is captured here as
            // the harvest callback.
            _Skill = new FullScreenHarvest(_Effect.PlayEffect);
            // Starts inactive so UpdateTimer does nothing until RefreshState confirms a positive
            // level.
            _Skill.SetSkillActive(false);
            Instance = this;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            RefreshState();
            EventCentre.AddListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            EventCentre.RemoveListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
        }

        private void OnCharacterLevelUp(OnCharacterLevelUpArgs args)
        {
            if (args.characterConfig.ID != _CharacterID) return;
            RefreshState();
        }

        private void RefreshState()
        {
            if(_State == null)
            {
                _State = CharacterCtrl.Instance._PlayerCharacterData._DicCharacters.TryGetDicValue(_CharacterID);
            }
            if (_State == null) return;
            if (_State.Level <= 0)
            {
                _Skill.SetSkillActive(false);
                _IsSkillActive = false;
                return;
            }

            _IsSkillActive = true;
            ReloadData();
        }

        private void ReloadData()
        {
            _Skill.SetSkillActive(_IsSkillActive);
            float coldDown;
            // The cooldown comes back through the out parameter. If it is zero or below, SetCD
            // does not switch the skill on, and UpdateTimer never counts.
            CharacterCtrl.Instance.GetCharacterBonus(1017, out coldDown, -1f);
            _Skill.SetCD(coldDown);
        }

        private void Update()
        {
            if(!IsPaused) _Skill.UpdateTimer();
        }
    }
    /// <summary>
    /// Fires a callback on a repeating cooldown, but only once the hang-up window exists, has
    /// active students and is open.
    /// </summary>
    public class FullScreenHarvest
    {
        private System.Action _OnHandleSkill;

        private GameView_HangUp _Window;
        private System.Collections.Generic.List<Student> _Students;
        private float _MaxCD;
        private float _Timer;

        public bool _IsActive { get; private set; }
        public bool _Inited { get; private set; }

        public FullScreenHarvest(System.Action onHandleSkill)
        {
            _OnHandleSkill = onHandleSkill;
            Init();
        }

        private void Init()
        {
            InitIfNeed();
            // Re-runs the window and student lookup whenever a student is gained, so a harvest
            // created before the window existed still picks it up.
            EventCentre.AddListener(GameEventType.OnGetStudent_NoArgs, () => { InitIfNeed(); });
        }

        /// <summary>
        /// Returns false when the window is missing or has no active students. The window is cached
        /// once found, but the student list is fetched again on each call.
        /// </summary>
        private bool InitIfNeed()
        {
            if (null == _Window)
            {
                _Window = MonoSingleton<GameViewManager>.Instance.GetWindow<GameView_HangUp>(GameViewName.GameView_HangUp);
            }
            if (null == _Window) return false;

            _Students = _Window.GetActiveStudents();
            if (_Students == null || _Students.Count == 0) return false;
            return true;
        }

        /// <summary>
        /// Only the first call seeds _Timer. For example, SetCD(30) starts the timer at 30; a later
        /// SetCD(20) at 12 seconds left keeps counting from 12 and resets to 20 on the next cycle.
        /// </summary>
        public void SetCD(float cd)
        {
            _MaxCD = cd;
            if (_MaxCD > 0)
            {
                SetSkillActive(true);
            }
            if (!_Inited)
            {
                _Inited = true;
                _Timer = _MaxCD;
            }
        }

        public void SetSkillActive(bool isActive)
        {
            _IsActive = isActive;
        }

        public float GetTimeRemain()
        {
            return _Timer;
        }

        public float GetPercentCD()
        {
            // Gives the fraction of cooldown left: 1 just after a reset, and 2.5 seconds left of
            // 10 gives 0.25.
            return GetTimeRemain() / _MaxCD;
        }

        /// <summary>
        /// When no window, no students or a closed window stops the effect, the timer has already
        /// restarted, so the next attempt waits a full cooldown.
        /// </summary>
        public void HandleSkill()
        {
            if (!InitIfNeed())
            {
                return;
            }
            if (_Window.IsOpen)
            {
                _OnHandleSkill?.Invoke();
            }
        }

        public void UpdateTimer()
        {
            if (!_Inited || !_IsActive || _MaxCD <= 0)
            {
                return;
            }
            _Timer -= Time.deltaTime;
            if (_Timer <= 0)
            {
                // Resets before firing. Any overshoot from a long frame is dropped rather than
                // carried into the next cycle.
                _Timer = _MaxCD;
                HandleSkill();
            }
        }
    }
}
