/*
 * Holds hangup item rows loaded from JSON. The serializer fills the private list,
 * OnAfterDeserialize turns it into DataDic keyed by each row's ID, and Get looks rows up there.
 * OnBeforeSerialize rebuilds the list from the dictionary, so the contents of DataDic are what
 * gets written back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;


[System.Serializable]
public class HangupItemConfigs : ISerializationCallbackReceiver
{

    #region =======Proerty======

    public Dictionary<int, HangupItemConfig> DataDic;

    [SerializeField]
    private List<HangupItemConfig> hangupItemConfigs;

    #endregion

    #region =======ISerializationCallbackReceiver==========

    /// <summary>
    /// Returns null for an unknown id; DataDic is set only by OnAfterDeserialize, so lookups need
    /// deserialization to have run first.
    /// </summary>
    public HangupItemConfig Get(int id)
    {
        HangupItemConfig dataBase;
        if (DataDic.TryGetValue(id, out dataBase))
        {
            return dataBase;
        }
        return null;
    }

    public void OnAfterDeserialize()
    {
        Utility_DicSerializ<HangupItemConfig, int>.List2Dic(hangupItemConfigs, out DataDic, x => x.ID);
    }

    public void OnBeforeSerialize()
    {
        Utility_DicSerializ<HangupItemConfig, int>.Dic2List(DataDic, out hangupItemConfigs);
    }

    #endregion
}

[System.Serializable]
public class HangupItemConfig : GameDataBase
{
    public string Type;
    public string MultLanguageNameID;
    public string MultLanguageDescribeID;
    public string UnlockNeed;
    public string LvUpConsume;
    public string BonusValue;
    public string BonusValue2;

}

/// <summary>
/// Bonus state remembered locally as strings, each starting at "0" until it is set.
/// </summary>
public class LocalItemBonusData
{
    public string lastLv = "0";
    public string lastValue = "0";
    public string lastValue2 = "0";
}
