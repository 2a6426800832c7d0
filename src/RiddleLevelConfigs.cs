/*
 * Holds riddle level rows from JSON, indexes them by ID and records the lowest and highest ID
 * seen. On the first request, RiddleLevelConfig turns its text IDs into rows from
 * LocalConfigsCtrl's RiddleTextConfigs and caches them. It checks whether its award list is usable
 * through IAwardConfig, which RiddleLevelAward implements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameView;
using UnityEngine;
using UnityEngine.Serialization;

public class RiddleLevelConfigs : ISerializationCallbackReceiver
{
    public Dictionary<int, RiddleLevelConfig> DataDic;
    [SerializeField]
    private List<RiddleLevelConfig> riddleLevelConfigs;
    public int MinLevelID { get; private set; }
    public int MaxLevelID { get; private set; }

    /// <summary>
    /// 注：对象是共享的，不要改动。
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public RiddleLevelConfig Get(int id)
    {
        RiddleLevelConfig dataBase;
        if (DataDic.TryGetValue(id, out dataBase))
        {
            return dataBase;
        }
        return null;
    }

    /// <summary>
    /// Builds the dictionary by hand, not through Utility_DicSerializ, so that the same pass can
    /// track MinLevelID and MaxLevelID.
    /// </summary>
    public void OnAfterDeserialize()
    {
        this.DataDic = new Dictionary<int, RiddleLevelConfig>();
        if (this.riddleLevelConfigs == null)
        {
            Debug.LogError("GameData List Convert Error");
        }
        RiddleLevelConfig database = null;
        int minid = 0;
        int maxid = 0;
        for (int i = 0, imax = this.riddleLevelConfigs.Count; i < imax; i++)
        {
            database = this.riddleLevelConfigs[i];
            // With a repeated ID the first row wins. Later rows with that ID are logged and left
            // out of both the dictionary and the min/max.
            if (DataDic.ContainsKey(database.ID))
            {
                Debug.LogError("Convert List 2 Dic Error ,ID Repeat " + database.ID);
            }
            else
            {
                DataDic.Add(database.ID, database);
                // The minimum is seeded with the first added ID, because starting from 0 would
                // always win; the maximum starts at 0. Example: IDs 1003, 1001, 1005 give min 1001
                // and max 1005. An empty list leaves both at 0.
                minid = DataDic.Count == 1 ? database.ID : Mathf.Min(database.ID, minid);
                maxid = Mathf.Max(database.ID, maxid);
            }
        }
        MinLevelID = minid;
        MaxLevelID = maxid;
    }
    public void OnBeforeSerialize()
    {
        Utility_DicSerializ<RiddleLevelConfig, int>.Dic2List(DataDic, out riddleLevelConfigs);
    }
}



[System.Serializable]
public class RiddleLevelConfig
{
    public int ID;
    public int Lv;
    public int TitleID;
    public string[] TextsID;

    /// <summary>
    /// 第一次能量耗尽解锁
    /// </summary>
    public string PayHpFristEnter;
    /// <summary>
    /// 答对后被老师发现 生命值流失
    /// </summary>
    public string ExposeFailReleaseHp;
    public RiddleLevelAward[] Awards;

    [NonSerialized]
    private List<RiddleTextConfig> _PlotsConfigs;
    /// <summary>
    /// After the first non-empty build it returns the cached list, so callers share one list and do
    /// not see later changes to the text table.
    /// </summary>
    public List<RiddleTextConfig> GetPlots()
    {
        if (this._PlotsConfigs != null)
        {
            return this._PlotsConfigs;
        }

        var list = new List<RiddleTextConfig>();
        if (this.TextsID == null || this.TextsID.Length == 0)
        {
            // A null or empty TextsID returns a new empty list on each call and does not cache it.
            return list;
        }
        int temp = 0;
        for (int i = 0; i < this.TextsID.Length; i++)
        {
            var str = this.TextsID[i];
            // Entries that aren't integers, or whose ID has no text row, are skipped. Example:
            // TextsID ["5", "x", "9"] with no row 9 gives only row 5.
            if (int.TryParse(str, out temp))
            {
                var tconfig = LocalConfigsCtrl.Instance._RiddleTextConfigs.Get(temp);
                if (null != tconfig)
                {
                    list.Add(tconfig);
                }
            }
        }
        this._PlotsConfigs = list;
        return list;
    }

    /// <summary>
    /// True only when the award array is non-empty and every award passes the static check.
    /// </summary>
    public bool BonusIsEnable()
    {
        if (this.Awards == null)
        {
            return false;
        }
        if (this.Awards.Length == 0)
        {
            return false;
        }

        bool valid = true;
        for (int i = 0; i < this.Awards.Length; i++)
        {
            // &= keeps checking after a failure, but once any award fails the result stays false.
            valid &= BonusIsEnable(this.Awards[i]);
        }
        return valid;
    }

    /// <summary>
    /// An award fails when it is null, when its type is null, empty or "Null", or when its value is
    /// null, empty or "0". So any type paired with value "0" fails.
    /// </summary>
    public static bool BonusIsEnable(IAwardConfig award)
    {
        if (null == award)
        {
            return false;
        }
        if (string.IsNullOrEmpty(award.GetAwardType()) || award.GetAwardType() == "Null")
        {
            return false;
        }
        if (string.IsNullOrEmpty(award.GetAwardValue()) || award.GetAwardValue() == "0")
        {
            return false;
        }
        return true;
    }


}


/// <summary>
/// Exposes the JSON bonus type and value strings through IAwardConfig so that BonusIsEnable can
/// check them.
/// </summary>
[System.Serializable]
public class RiddleLevelAward : IAwardConfig
{
    public string ID;
    public string BonusType;
    public string BonusValue;

        public string GetAwardType()
    {
        return this.BonusType;
    }

    public string GetAwardValue()
    {
        return this.BonusValue;
    }


}
