/*
 * Holds the player's per-character progress and the character config table in forms Unity can
 * serialize. Unity's serializer does not store dictionaries, so each class keeps a list or array
 * as the saved form and rebuilds the lookup dictionary from it after loading; OwnCharacterState
 * also copies its dictionary back into the list before saving. Records are keyed by config ID, and
 * a missing one is created on first lookup in a locked state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Character
{
    [System.Serializable]
    public class OwnCharacterState:ISerializationCallbackReceiver
    {
        public List<OwnCharacterData> _List = new List<OwnCharacterData>();
        public Dictionary<string, OwnCharacterData> _DicCharacters = new Dictionary<string, OwnCharacterData>();
        /// <summary>
        /// Seeds one locked record per configured character, so the controller's config table must
        /// already be loaded when this runs.
        /// </summary>
        public OwnCharacterState()
        {

            foreach (var item in Singleton<CharacterCtrl>.Instance._CharacterConfigs.CharacterDic)
            {
                GetCharacter(item.Value.ID);
            }
        }
        public OwnCharacterData GetCharacter(string characterID)
        {
            // Lazy creation means any ID, even one absent from the configs, gets a record that is
            // then saved with the rest.
            if (!_DicCharacters.ContainsKey(characterID))
            {
                var characterData = new OwnCharacterData();
                characterData.Init(characterID);
                _DicCharacters[characterID] = characterData;
            }
            return _DicCharacters[characterID];
        }
        public int UnlockCount()
        {
            int count = 0;
            foreach (var item in _DicCharacters)
            {
                // A character counts as unlocked by level alone: Init sets Level to -1, so a fresh
                // record is not counted, and IsUnlock is not read here.
                if (item.Value.Level>=0)
                    count += 1;
            }
            return count;
        }

        public void OnBeforeSerialize()
        {
            _List = new List<OwnCharacterData>();
            foreach (var item in _DicCharacters)
            {
                _List.Add(item.Value);
            }
        }

        public void OnAfterDeserialize()
        {
            // The list is the only saved form, so the dictionary is replaced outright; if two
            // entries share an ID, the later one wins.
            _DicCharacters = new Dictionary<string, OwnCharacterData>();
            for (int i = 0, max = _List.Count; i < max; i++)
            {
                _DicCharacters[_List[i].ID] = _List[i];
            }
        }
    }
    [System.Serializable]
    public class OwnCharacterData
    {
        public string ID;
        public int Level;
        public bool IsUnlock;
        public void Init(string ID)
        {
            this.ID = ID;
            Level = -1;
            IsUnlock = false;
        }

    }
    [System.Serializable]
    public class CharacterConfigs:ISerializationCallbackReceiver
    {
        public CharacterConfig[] characterConfigs;
        public Dictionary<string, CharacterConfig> CharacterDic;

        public void OnAfterDeserialize()
        {
            CharacterDic = new Dictionary<string, CharacterConfig>();
            for (int i = 0, max = characterConfigs.Length; i < max; i++)
            {
                CharacterDic[characterConfigs[i].ID] = characterConfigs[i];
            }
        }

        public void OnBeforeSerialize()
        {

        }
    }

    [System.Serializable]
    public class LevelData
    {
        public string ID;
        public int Level;
        public string Consume;
        public string Bonus;
        public string LeveUpLimitValue;
    }
}
