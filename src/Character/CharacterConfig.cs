using System;
using System.Collections.Generic;
using UnityEngine;

namespace Character
{
    /// <summary>
    /// One exceptional student: its texts, the level whose first clear unlocks it, and its level
    /// table. The row of a level holds the bonus in effect at that level and the stars and cleared
    /// levels needed to reach the next one.
    /// </summary>
    [Serializable]
    public class CharacterConfig : ISerializationCallbackReceiver
    {
        public string ID;
        public string NameID;
        public string Introduce_1;
        public string Introduce_2;
        /// <summary>
        /// Format of the bonus text; {0} is the level's Bonus.
        /// </summary>
        public string Introduce_3;
        /// <summary>
        /// Riddle level ID (e.g. "1005") whose first clear unlocks the character; empty when it
        /// comes another way (sign-in, recall).
        /// </summary>
        public string UnlockLevelID;
        public List<LevelData> LvData;

        private Dictionary<int, LevelData> _DicLevelData = new Dictionary<int, LevelData>();

        /// <summary>
        /// Null for a level that has no row.
        /// </summary>
        public LevelData FindLevelUpData(int characterLevel)
        {
            _DicLevelData.TryGetValue(characterLevel, out LevelData data);
            return data;
        }

        public void OnBeforeSerialize()
        {
        }

        public void OnAfterDeserialize()
        {
            _DicLevelData = new Dictionary<int, LevelData>();
            if (null == LvData)
            {
                return;
            }
            foreach (var item in LvData)
            {
                _DicLevelData[item.Level] = item;
            }
        }
    }
}
