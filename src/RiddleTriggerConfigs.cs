/*
 * Holds riddle trigger setups from JSON. They are indexed into DataDic by ID after deserialization
 * and turned back into a list from the dictionary before serialization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[System.Serializable]
public class RiddleTriggerConfigs : ISerializationCallbackReceiver
{

    public Dictionary<int, RiddleTriggerConfig> DataDic;

    [SerializeField]
    private List<RiddleTriggerConfig> riddleTriggerConfigs;



    /// <summary>
    /// Returns null when no setup has that ID.
    /// </summary>
    public RiddleTriggerConfig Get(int id)
    {
        RiddleTriggerConfig dataBase;
        if (DataDic.TryGetValue(id, out dataBase))
        {
            return dataBase;
        }
        return null;
    }


    public void OnAfterDeserialize()
    {
        Utility_DicSerializ<RiddleTriggerConfig, int>.List2Dic(riddleTriggerConfigs, out DataDic, x => x.ID);
    }


    public void OnBeforeSerialize()
    {
        Utility_DicSerializ<RiddleTriggerConfig, int>.Dic2List(DataDic, out riddleTriggerConfigs);
    }

}
