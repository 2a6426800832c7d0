/*
 * Holds teacher character configuration, whose derived lookups are filled in by Unity
 * serialization callbacks. After deserialization, the outer list is keyed by ID into CharacterDic,
 * each character's LvData is indexed by Level with MaxLevel recorded, and each LevelData runs its
 * consume strings through Format2IntString and parses ConsumeType into an enum. The
 * OnBeforeSerialize bodies are empty, so derived dictionaries are rebuilt from the lists rather
 * than written back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Teacher
{
    public class TeacherCharacterConfigs : ISerializationCallbackReceiver
    {
        public Dictionary<string, TeacherCharacterConfig> CharacterDic;

        [SerializeField]
        List<TeacherCharacterConfig> teacherCharacterConfigs;

        public void OnAfterDeserialize()
        {
            // The dictionary is built from the serialized list using each config's ID as the key.
            Utility_DicSerializ<TeacherCharacterConfig, string>
                .List2Dic(teacherCharacterConfigs,
                    out CharacterDic, x => x.ID);
        }
        public void OnBeforeSerialize()
        {
            
        }
    }

    [Serializable]
    public class TeacherCharacterConfig : ISerializationCallbackReceiver
    {
        public string ID;
        public string Name;
        public string Introduce;

        /// <summary>
        /// 1：通过通关多少次解锁
        /// 2：通过签到多少天解锁
        /// </summary>
        public string UnlockType;

        public const string UnlockByLevel = "1";
        public const string UnlockBySign = "2";
        /// <summary>
        /// Parses on every access and throws if UnlockType is not an integer; "1" casts to
        /// TeacherUnlockType value 1, matching UnlockByLevel.
        /// </summary>
        public TeacherUnlockType _UnlockType => (TeacherUnlockType) int.Parse(UnlockType);

        /// <summary>
        /// 解锁:通关次数｜签到次数
        /// </summary>
        public string UnlockValue;

        /// <summary>
        /// Parses on every access, throwing for non-integer text.
        /// </summary>
        public int UnlockValue_Int => int.Parse(UnlockValue);

        //老师的 升级表  需要根据配置来解析到字典里去
        //原来用的是 老师的等级表分离的,
        //看着难受
        //把老师表合并过来
        public List<LevelData> LvData;

        public Dictionary<int, LevelData> DicLevelData;

        public int MaxLevel { get; private set; }

        public LevelData FindLevelUpData(int characterLevel)
        {
            LevelData nowLevel;
            // A level with no entry returns null.
            DicLevelData.TryGetValue(characterLevel, out nowLevel);

            return nowLevel;
        }

        public void OnBeforeSerialize()
        {
        }

        public void OnAfterDeserialize()
        {
            LevelData curr;
            int currLv = 0, maxLv = 0;
            // The dictionary is created before the empty check, so lookups on a character with no
            // levels return null instead of throwing.
            DicLevelData = new Dictionary<int, LevelData>();
            
            if ( null == LvData || LvData.Count == 0)
            {
                return;
            }
            
            for (int i = 0, iMax = LvData.Count; i < iMax; i++)
            {
                curr = LvData[i];

                currLv = curr.Level;

                // maxLv starts at 0; levels 1, 2 and 3 give a MaxLevel of 3.
                maxLv = Mathf.Max(currLv, maxLv);

                // A duplicate level overwrites the earlier entry.
                DicLevelData[currLv] = LvData[i];
            }

            MaxLevel = maxLv;
        }

        public string SupplyCompensation;
    }

    [Serializable]
    public class LevelData : ISerializationCallbackReceiver
    {
        public string ID;

        public int Level;

        /// <summary>
        /// 消耗类型{1.数量2.时间}
        /// </summary>
        public string ConsumeType;

        /// <summary>
        /// Derived from ConsumeType after deserialization rather than stored itself.
        /// </summary>
        [NonSerialized]
        public LevelUpConsumeType _ConsumeType;

        /// <summary>
        /// 消耗值
        /// </summary>
        public string Consume;

        /// <summary>
        /// 准备
        /// </summary>
        public string PrepareTime;

        /// <summary>
        /// 奖励灯泡的个数
        /// </summary>
        public string BulbCount;

        public string TotalBulbBonusValue;

        public string LevelUpCD;

        public void OnBeforeSerialize()
        {
        }

        public void OnAfterDeserialize()
        {
            // Both strings pass through Format2IntString before parsing, so the parse below sees
            // the processed ConsumeType.
            ConsumeType = ExtendMethod.Format2IntString(ConsumeType, "0");
            Consume = ExtendMethod.Format2IntString(Consume, "0");
            
            try
            {
                // Parsing as a float and then truncating turns "2.0" into 2. On failure both
                // errors are logged with ID and Level, and _ConsumeType keeps its previous value.
                float numType = float.Parse(ConsumeType);
                _ConsumeType = (LevelUpConsumeType)(int)numType;
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                Debug.LogError($"老师 id={ID} lv={Level} 转换ConsumeType 出错 , <  ConsumeType={ConsumeType}  >");
            }
        }
    }
}
