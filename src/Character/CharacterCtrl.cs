using System.Collections.Generic;
using UnityEngine;

namespace Character
{
    /// <summary>
    /// Exceptional students (characters): unlocked by a level's first clear, sign-in or recall,
    /// levelled up with stars once enough levels are cleared, and giving their level's bonus.
    /// Level -1 is locked, 0 unlocked but not yet taken, 1 and up owned; only owned characters
    /// give bonuses. State lives in PlayState.OwnCharacterState.
    /// </summary>
    public class CharacterCtrl : BaseCtrl<CharacterCtrl>
    {
        public CharacterConfigs _CharacterConfigs => LocalConfigsCtrl.Instance._CharacterConfigs;
        public OwnCharacterState _PlayerCharacterData => LocalDataCtrl.Instance._PlayState.OwnCharacterState;

        /// <summary>
        /// Newly unlocked characters whose pop-up has not been shown yet.
        /// </summary>
        private Queue<string> _UncheckedNewCharacterID = new Queue<string>();

        protected override void Initialize()
        {
        }

        protected override void OnGameStart()
        {
        }

        public CharacterConfig FindConfig(string characterID)
        {
            _CharacterConfigs.CharacterDic.TryGetValue(characterID, out CharacterConfig config);
            return config;
        }

        /// <summary>
        /// Never null: an unknown ID gets a new locked entry.
        /// </summary>
        public OwnCharacterData FindOwnCharacterData(string characterID)
        {
            return _PlayerCharacterData.GetCharacter(characterID);
        }

        public Sprite LoadCharIconSprite(string characterID)
        {
            return AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "CharacterHeadIcon_" + characterID);
        }

        /// <summary>
        /// The character whose unlock level is levelID, or null.
        /// </summary>
        public CharacterConfig CheckLevel(string levelID)
        {
            foreach (var item in _CharacterConfigs.CharacterDic)
            {
                if (item.Value.UnlockLevelID == levelID)
                {
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Takes a character from locked to level 0. False when it has no config or is already
        /// unlocked. isFirstTime queues its pop-up at once; otherwise the caller shows it later with
        /// UnlockCharacterMessage.
        /// </summary>
        public bool UnlockCharacter(string characterID, bool isFirstTime)
        {
            if (null == FindConfig(characterID))
            {
                return false;
            }
            var data = FindOwnCharacterData(characterID);
            if (data.IsUnlock)
            {
                return false;
            }
            data.IsUnlock = true;
            data.Level = Mathf.Max(0, data.Level);
            LocalDataCtrl.Instance.SavePlayState();
            if (isFirstTime)
            {
                UnlockCharacterMessage(characterID);
            }
            return true;
        }

        public void UnlockCharacterMessage(string characterID)
        {
            _UncheckedNewCharacterID.Enqueue(characterID);
        }

        /// <summary>
        /// Shows the pop-up of every character unlocked since the last call.
        /// </summary>
        public void CheckUnmakesurePop()
        {
            while (_UncheckedNewCharacterID.Count > 0)
            {
                string newCharacterID = _UncheckedNewCharacterID.Dequeue();
                PopWindowManager.Instance.OpenWindow<Pop_NewExStudentUnlock>(PopWindowName.Pop_NewExStudentUnlock, (PopWindowBase x) => { ((Pop_NewExStudentUnlock)x).SetStyle(newCharacterID); });
            }
        }

        /// <summary>
        /// Catches up characters whose unlock level is already cleared.
        /// </summary>
        public void CharacterSupply()
        {
            foreach (var item in _CharacterConfigs.CharacterDic)
            {
                var levelID = item.Value.UnlockLevelID;
                if (string.IsNullOrEmpty(levelID))
                {
                    continue;
                }
                var state = GameView.RiddleCtrl.Instance.FindRiddlePlayState(levelID);
                if (null != state && state.ClearCount > 0)
                {
                    UnlockCharacter(item.Value.ID, true);
                }
            }
        }

        /// <summary>
        /// Whether the stars cover the cost of the character's current level row.
        /// </summary>
        public bool CheckCharacterLevelUpConsume(CharacterConfig config)
        {
            var data = FindOwnCharacterData(config.ID);
            var levelData = config.FindLevelUpData(Mathf.Max(0, data.Level));
            if (null == levelData)
            {
                return false;
            }
            return PlayerDataCtrl.Instance.GetStar() >= levelData.Consume.ToInt(0);
        }

        /// <summary>
        /// How many more levels must be cleared before the character can level up; 0 when none.
        /// </summary>
        public int GetLevelUpRemainClearLv(CharacterConfig config)
        {
            var data = FindOwnCharacterData(config.ID);
            var levelData = config.FindLevelUpData(Mathf.Max(0, data.Level));
            if (null == levelData)
            {
                return 0;
            }
            int clearCount = LocalDataCtrl.Instance._PlayState.PlayRiddleStates.TotalClearCount();
            return Mathf.Max(0, levelData.LeveUpLimitValue.ToInt(0) - clearCount);
        }

        private bool CanLevelUp(CharacterConfig config)
        {
            var data = FindOwnCharacterData(config.ID);
            return data.IsUnlock
                && null != config.FindLevelUpData(data.Level)
                && null != config.FindLevelUpData(data.Level + 1)
                && GetLevelUpRemainClearLv(config) <= 0;
        }

        /// <summary>
        /// Pays the current row's stars and raises the level; from 0 to 1 this takes the character.
        /// </summary>
        public bool CharacterLevelUp(CharacterConfig config)
        {
            if (!CanLevelUp(config))
            {
                int remain = GetLevelUpRemainClearLv(config);
                if (remain > 0)
                {
                    UIRoot.Instance.ShowMessageCenter(string.Format("Msg_ExStudent_LevelUpFail_NeedClearLv_Format1".ToLanguage(), remain));
                }
                return false;
            }
            var data = FindOwnCharacterData(config.ID);
            if (!PlayerDataCtrl.Instance.ReleaseStarPoint(config.FindLevelUpData(data.Level).Consume.ToInt(0)))
            {
                UIRoot.Instance.ShowMessageCenter("Msg_ExStudent_LevelUpFail_NeedStar".ToLanguage());
                return false;
            }
            data.Level += 1;
            PlayerDataCtrl.Instance.SavePlayerData();
            LocalDataCtrl.Instance.SavePlayState();
            if (data.Level == 1)
            {
                EventCentre.Broadcast(GameEventType.OnCharacterLevelUpFirst, new OnCharacterLevelUpFirstArgs() { character = config });
            }
            EventCentre.Broadcast(GameEventType.OnCharacterLevelUp, new OnCharacterLevelUpArgs() { characterConfig = config, characterData = data });
            return true;
        }

        /// <summary>
        /// Whether some character can level up now, stars included.
        /// </summary>
        public bool HasSbLevelCanUp()
        {
            foreach (var item in _CharacterConfigs.CharacterDic)
            {
                if (CanLevelUp(item.Value) && CheckCharacterLevelUpConsume(item.Value))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The bonus of the character's level row, read as a number; defaultValue (and false) when
        /// the character is not owned or the row has none.
        /// </summary>
        public bool GetCharacterBonus(int characterID, out float bonus, float defaultValue = 0f)
        {
            bonus = defaultValue;
            string id = characterID.ToString();
            if (!_PlayerCharacterData._DicCharacters.TryGetValue(id, out OwnCharacterData data) || !data.IsUnlock || data.Level <= 0)
            {
                return false;
            }
            var config = FindConfig(id);
            var levelData = config?.FindLevelUpData(data.Level);
            if (null == levelData || !float.TryParse(levelData.Bonus, out float value))
            {
                return false;
            }
            bonus = value;
            return true;
        }

        public int UnlockFuntion_NeedClearLv()
        {
            return LocalConfigsCtrl.Instance._GameConfig.UnlockFunc_Character_Level;
        }

        /// <summary>
        /// Unlocked once level UnlockFunc_Character_Level (ID plus 1000) is cleared.
        /// </summary>
        public bool IsFuncUnlocked()
        {
            var state = LocalDataCtrl.Instance._PlayState.PlayRiddleStates.DataDic.TryGetDicValue(UnlockFuntion_NeedClearLv() + 1000);
            return null != state && state.ClearCount > 0;
        }

        public bool NeedGuideNow()
        {
            return IsFuncUnlocked();
        }

        public void PopCharacterList()
        {
            if (!IsFuncUnlocked())
            {
                UIRoot.Instance.ShowMessageCenter(string.Format("Msg_ExStudent_Locked_Format1".ToLanguage(), UnlockFuntion_NeedClearLv()));
                return;
            }
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_ExceptionalStudent>(PopWindowName.Pop_ExceptionalStudent);
        }
    }
}
