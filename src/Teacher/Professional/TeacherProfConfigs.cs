/*
 * Holds the serialized professional-level configs, each with a list of excavate bonuses whose
 * string weights are parsed into integers after deserialization. One bonus is picked by handing
 * the list to ProbabilityTool.ChooseData, with each item reporting PowInt through GetPow.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

namespace Teacher.Professional
{
    public class TeacherProfConfigs
    {
        public List<TeacherProfConfig> teacherProfConfigs;
    }

    [System.Serializable]
    public class TeacherProfConfig : ISerializationCallbackReceiver
    {
        public string ID;
        public string PLv;
        public string PName;
        public string PUnlockNextCondition;
        public string PLimitTeacherLevel;
        public string PLimitItemLevel;
        public string ReachBonusValue;
        public List<ExcavateBonusConfig> ExcavatBonus;

        int _TotalPow;

        public ExcavateBonusConfig GetRandExcavateBonus()
        {
            // An absent or empty list yields null, so callers must handle the no-bonus case.
            if (ExcavatBonus == null || ExcavatBonus.Count == 0)
            {
                return null;
            }

            UnityEngine.Random.Range(0, _TotalPow);
            var spawnTemplate = ProbabilityTool.ChooseData(ExcavatBonus);

            return spawnTemplate;
        }

        public void OnAfterDeserialize()
        {
            // The total is reset before summing, so repeated deserialization does not accumulate;
            // weights 3 and 7 give 10.
            _TotalPow = 0;

            foreach (var bonus in ExcavatBonus)
            {
                _TotalPow += bonus.PowInt;
            }
        }

        public void OnBeforeSerialize()
        {
        }
    }

    [System.Serializable]
    public class ExcavateBonusConfig : ISerializationCallbackReceiver, IProbChooseable
    {
        public string BonusID;
        public string Pow;
        public int PowInt;

        public float GetPow()
        {
            return PowInt;
        }

        public void OnAfterDeserialize()
        {
            // The Pow text is converted once here, and GetPow returns the cached integer.
            PowInt = ExtendMethod.ToInt(Pow);
        }

        public void OnBeforeSerialize()
        {
        }
    }
}
