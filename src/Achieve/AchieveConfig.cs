/*
 * Holds one achievement row as serializable strings, with a typed accessor that turns the
 * condition-type text into the ConditionType enum.
 */
using UnityEngine;

namespace Achieve
{
    [System.Serializable]
    public class AchieveConfig
    {
        public string ID;
        public string NameID;
        public string Introduce;
        public string MaxProgress;//最大进度 如果无则为空
        public string ConditionType;//进度条件类型 影响如何计算进度
        public string NeedValue;//需要的值 如果进度条件要达成这个值则 进度 + 1
        public string BonusHP;
        public string BonusStar;
        public string BonusLearnPoint;

        public ConditionType _ConditionType
        {
            get
            {
                // Parses on every read; a non-numeric or empty ConditionType string makes
                // int.Parse throw.
                return (ConditionType)(int.Parse(ConditionType));
            }
        }
    }

}
