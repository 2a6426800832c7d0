/*
 * Draws one row of the character list in one of three card styles, chosen from the owned
 * character's saved state, and wires each card's button to unlocking or levelling that character
 * through CharacterCtrl. CharacterInfoRect picks the style index and calls SetStyle on the
 * matching panel. The panel then fills its texts, price colour and button listener from the
 * character config and the current level data. The click handlers read the base class's
 * _CharacterConfig rather than the SetStyle argument. OpenCharacterListButton is a separate small
 * component that opens the list popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Character
{
    [Serializable]
    public class ExceptionalStudentInfoRect_Unlocked : ExceptionalStudentInfoRect_Common
    {
        public Transform UnlockIconGrey;
        public Text UnlockPayValue;
        /// <summary>
        /// Draws the card for a character that is unlocked but still at level 0, as chosen by
        /// CharacterInfoRect. The price shown is the level-0 entry's Consume, and the button
        /// requests the first level-up.
        /// </summary>
        public override void SetStyle(CharacterConfig _CharacterConfig)
        {
            base.SetStyle(_CharacterConfig);
            HeadIcon.color = Color.white;
            Introduction_3.text = ExtendMethod.ToLanguage("ExStudent.1003");
            // The null-conditional leaves the text null when the config has no level-0 entry,
            // instead of throwing.
            UnlockPayValue.text = _CharacterConfig.FindLevelUpData(0)?.Consume;
            // Listeners are cleared first because SetStyle runs again on every redraw of the row.
            // Without this, listeners would stack, and one click would call CharacterLevelUp once
            // per stacked listener.
            Button.onClick.RemoveAllListeners();
            Button.onClick.AddListener(GetCharacter);


            // The price turns red when CheckCharacterLevelUpConsume reports that the cost cannot
            // currently be paid.
            bool HasChoiceAble = Singleton<CharacterCtrl>.Instance.CheckCharacterLevelUpConsume(_CharacterConfig);
            UnlockPayValue.color = (HasChoiceAble ? Color.white : Color.red);
        }

        /// <summary>
        /// Unlocking from level 0 is done as a level-up, so the same CharacterLevelUp call serves
        /// both this card and the level-up card.
        /// </summary>
        void GetCharacter()
        {
            Singleton<CharacterCtrl>.Instance.CharacterLevelUp(_CharacterConfig);
        }
    }

    [Serializable]
    public class ExceptionalStudentInfoRect_LevelUp : ExceptionalStudentInfoRect_Common
    {
        public Text LevelUpPayValue;
        public Text Level;
        public Transform Pay;
        public Transform Limit;
        public Text LimitText;
        public Transform LevelUpGrey;
        /// <summary>
        /// Looked up from the saved play state on each SetStyle. Only SetStyle reads it.
        /// </summary>
        OwnCharacterData OwnCharacterData;
        public ParticleSystem LevelUpEffect;
        public Animator LevelUpEffect_Anim;
        /// <summary>
        /// Max level is detected by looking one entry past the current level. At Level 3 the code
        /// reads entries 3 and 4. Entry 3 gives the current bonus and price; if entry 4 is missing,
        /// entry 3 is the last, so the next-bonus text, button, limit and price panel are hidden.
        /// </summary>
        public override void SetStyle(CharacterConfig _CharacterConfig)
        {
            base.SetStyle(_CharacterConfig);
            OwnCharacterData = Singleton<LocalDataCtrl>.Instance._PlayState.OwnCharacterState.GetCharacter(_CharacterConfig.ID);

            var nextLv = _CharacterConfig.FindLevelUpData(OwnCharacterData.Level);
            var nextLvNext = _CharacterConfig.FindLevelUpData(OwnCharacterData.Level + 1);
            bool IsLvMax = (nextLvNext == null);

            HeadIcon.color = Color.white;

            // Introduce_3 is a format template whose placeholder takes the bonus, so the same
            // template renders both the current and the next bonus.
            var leveledBonusValue = string.Format(_CharacterConfig.Introduce_3, nextLv.Bonus);
            if (!IsLvMax)
            {
                var nextLv_BonusValue = string.Format(_CharacterConfig.Introduce_3, nextLvNext.Bonus);
                Introduction_2.text = string.Format(ExtendMethod.ToLanguage("ExStudent.1004"), leveledBonusValue);
                Introduction_3.text = string.Format(ExtendMethod.ToLanguage("ExStudent.1005"), nextLv_BonusValue);
                Level.text = string.Format(ExtendMethod.ToLanguage("ExStudent.1006"), OwnCharacterData.Level.ToString());
                Button.gameObject.SetActive(true);

                // A positive remain shows the limit panel with that number in its text; zero or
                // below hides it. The price colour is set in either case.
                int remain = Singleton<CharacterCtrl>.Instance.GetLevelUpRemainClearLv(_CharacterConfig);

                bool HasChoiceAble = Singleton<CharacterCtrl>.Instance.CheckCharacterLevelUpConsume(_CharacterConfig);
                bool IsFuncUnlockLvLimit = remain > 0;

                Limit.gameObject.SetActive(IsFuncUnlockLvLimit);
                LimitText.text = string.Format(ExtendMethod.ToLanguage("ExStudent.1007"), remain);
                LevelUpPayValue.color = (HasChoiceAble ? Color.white : Color.red);
            }
            else
            {
                // At the cap only the current bonus is shown, without the prefix text. The price
                // colour is reset to white so that a red left from an earlier draw of this row
                // does not persist.
                Introduction_2.text = leveledBonusValue;
                Introduction_3.text = string.Empty;
                Level.text = ExtendMethod.ToLanguage("ExStudent.1008");
                Button.gameObject.SetActive(false);
                Limit.gameObject.SetActive(false);
                LevelUpPayValue.color = Color.white;
            }

            Pay.gameObject.SetActive(!IsLvMax);

            // The price comes from the current level's entry, the same entry whose Bonus is shown
            // as the current bonus. It is written even at max level, although Pay is hidden then.
            LevelUpPayValue.text = _CharacterConfig.FindLevelUpData(OwnCharacterData.Level)?.Consume;
            // As on the unlocked card, clearing first keeps exactly one handler on the button
            // across redraws.
            Button.onClick.RemoveAllListeners();
            Button.onClick.AddListener(CharacterLevelUp);

        }

        /// <summary>
        /// The effects play only when CharacterLevelUp reports success, and both effect references
        /// are optional. Play("Play", 0, 0) restarts the state at time 0 on layer 0, so repeated
        /// level-ups replay it from the beginning.
        /// </summary>
        void CharacterLevelUp()
        {
            if (Singleton<CharacterCtrl>.Instance.CharacterLevelUp(_CharacterConfig))
            {
                if (null != LevelUpEffect)
                {
                    LevelUpEffect.Play();
                }

                if (null != LevelUpEffect_Anim)
                {
                    LevelUpEffect_Anim.Play("Play", 0, 0);
                }
            }
        }

    }

    public class OpenCharacterListButton : MonoBehaviour
    {
        public UIButton _Button;

        /// <summary>
        /// OnValidate runs in the editor and fills the button reference from the children when it
        /// is left empty, so Awake finds a serialized reference at runtime.
        /// </summary>
        void OnValidate()
        {
            if (null == _Button)
            {
                _Button = gameObject.GetComponentInChildren<UIButton>();
            }
        }

        void Awake()
        {
            _Button.onClick.AddListener(OnClick);
        }

        void OnClick()
        {
            Singleton<CharacterCtrl>.Instance.PopCharacterList();
        }
    }

    /// <summary>
    /// Row of the character list: the locked, unlock or level-up card, by the character's state.
    /// Every row redraws on any level-up, since stars spent change what the others can afford.
    /// </summary>
    public class CharacterInfoRect : DynamicInfinityItem
    {
        /// <summary>
        /// Switches between three children by index: 0 shows the locked card, 1 the unlocked card
        /// and 2 the level-up card.
        /// </summary>
        public DisplayChildSwitchTool _DiffStyle;
        public ExceptionalStudentInfoRect_Common _Locked;
        public ExceptionalStudentInfoRect_Unlocked _Unlocked;
        public ExceptionalStudentInfoRect_LevelUp _LevelUp;
        OwnCharacterData _Data;

        /// <summary>
        /// Subscribing in OnEnable and unsubscribing in OnDisable keeps hidden rows out of the
        /// event. It also prevents duplicate subscriptions when a row is toggled off and on.
        /// </summary>
        void OnEnable()
        {
            EventCentre.AddListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
        }

        void OnDisable()
        {
            EventCentre.RemoveListener<OnCharacterLevelUpArgs>(GameEventType.OnCharacterLevelUp, OnCharacterLevelUp);
        }

        protected override void OnRenderer()
        {
            base.OnRenderer();
            // _Data is cached here so the level-up event handler, which carries no row data, can
            // redraw the row with it.
            _Data = GetData<OwnCharacterData>();
            UpdateRender();
        }

        void OnCharacterLevelUp(OnCharacterLevelUpArgs args)
        {
            UpdateRender();
        }

        /// <summary>
        /// Returns silently until the row has data and a matching config. A character that is not
        /// unlocked gets style 0, an unlocked one at Level 0 or below gets style 1, and any other
        /// gets style 2. For example, IsUnlock true with Level 2 gives the level-up card.
        /// </summary>
        void UpdateRender()
        {
            if (null == _Data)
            {
                return;
            }
            var config = Singleton<CharacterCtrl>.Instance.FindConfig(_Data.ID);
            if (null == config)
            {
                return;
            }
            if (!_Data.IsUnlock)
            {
                _DiffStyle.Display(0);
                _Locked.SetStyle(config);
                // The colour is set after SetStyle, so the black head icon is what remains on the
                // locked card.
                _Locked.HeadIcon.color = new Color(0f, 0f, 0f);
            }
            else if (_Data.Level <= 0)
            {
                _DiffStyle.Display(1);
                _Unlocked.SetStyle(config);
            }
            else
            {
                _DiffStyle.Display(2);
                _LevelUp.SetStyle(config);
            }
        }
    }
}
