/*
 * Holds the answer quiz data loaded through Unity serialization. AnswerDatabase keeps the
 * serialized question list and, after each deserialize, rebuilds Datas, a lookup from a difficulty
 * to its questions. AnswerConfig parses its Difficulty text into a numeric range after
 * deserialize. It also computes its bonus value, evaluating a formula for learn point bonuses.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnswerDatabase : ISerializationCallbackReceiver
{
    [SerializeField]
    List<AnswerData> answerDatabase;

    /// <summary>
    /// Built only in OnAfterDeserialize and never written back, since OnBeforeSerialize is empty;
    /// only the answerDatabase list is saved.
    /// </summary>
    public Dictionary<int, List<AnswerData>> Datas;

    public List<AnswerData> GetAnswerDataBaseList()
    {
        return answerDatabase;
    }

    public void OnAfterDeserialize()
    {
        Datas = new Dictionary<int, List<AnswerData>>();
        AnswerData answerData;
        int difficultyKey;
        List<AnswerData> dicVaule;
        
        // List order is kept within each difficulty, and questions that share an ID are all kept.
        foreach (AnswerData item in answerDatabase)
        {
            answerData = item;
            difficultyKey = answerData.Difficulty;
            if (!Datas.TryGetValue(difficultyKey, out dicVaule))
            {
                Datas.Add(difficultyKey, new List<AnswerData>());
            }

            Datas[item.Difficulty].Add(item);
        }
    }

    public void OnBeforeSerialize()
    {
    }
}

[System.Serializable]
public class AnswerData
{
    public string ID;
    public int Difficulty;
    public string Question;
    public string Right_1;
    public string Error_1;
}

[System.Serializable]
public class AnswerConfigs
{
    public List<AnswerConfig> answerConfigs;
}

[System.Serializable]
public class AnswerConfig : ISerializationCallbackReceiver
{
    public int Order;
    public string Special;

    public string Difficulty;

    public int Difficulty_Min { get; private set; }
    public int Difficulty_Max { get; private set; }

    public int BonusType;

    [SerializeField]
    private string BonusValue;

    public string BasicBonusValue;

    /// <summary>
    /// For LearnPoint bonuses, A in BonusValue becomes the level up cost of item 1004 and B becomes
    /// the student count, and the result is evaluated by RPN. If parsing fails, or for any other
    /// bonus type, the raw BonusValue is returned.
    /// </summary>
    public string GetBonusValue()
    {
        if (BonusType == (int)AnswerBonusType.LearnPoint)
        {
            string itemCost = Singleton<HangupGame.ClassroomAbilityCtrl>.Instance.GetItemLvUpConsume(1004);
            int studentsCount = Singleton<PlayerDataCtrl>.Instance._PlayerData.studentTotal.Count;

            string formulaStr = BonusValue.Replace("A", itemCost).Replace("B", studentsCount.ToString());

            RPN rPN = new RPN();
            if (rPN.Parse(formulaStr))
            {
                return rPN.Evaluate().ToString();
            }
        }

        return BonusValue;
    }

    public bool IsSpecial
    {
        get { return !string.IsNullOrEmpty(Special); }
    }

    public void OnAfterDeserialize()
    {
        // For example, "3" gives Min 3 and Max 3, and "2-5" gives 2 and 5. "5-2" gives 5 and 5,
        // because Max takes the larger value. Three or more parts log an error and leave the range
        // unchanged, and int.Parse throws on non-numeric parts.
        var arrays = Difficulty.Split('-');

        if (arrays != null)
        {
            if (arrays.Length == 1)
            {
                var i = int.Parse(arrays[0]);
                this.Difficulty_Min = i;
                this.Difficulty_Max = i;
            }
            else if (arrays.Length == 2)
            {
                var i = int.Parse(arrays[0]);
                var j = int.Parse(arrays[1]);
                this.Difficulty_Min = Mathf.Max(0,i);
                this.Difficulty_Max = Mathf.Max(i,j);
            }
            else
            {
                Debug.LogError("Config error at " + Difficulty);
            }
        }
    }
    public void OnBeforeSerialize()
    {
    }
}
