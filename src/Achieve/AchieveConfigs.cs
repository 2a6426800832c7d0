/*
 * Keeps achievement configs in a dictionary keyed by ID, with a list as the form Unity actually
 * serializes, because Unity cannot serialize a Dictionary.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Achieve
{
    /// <summary>
    /// Config
    /// </summary>
    [Serializable]
    public class AchieveConfigs: ISerializationCallbackReceiver
    {
        public Dictionary<string, AchieveConfig> _Dic = new Dictionary<string, AchieveConfig>();

        [SerializeField]
        List<AchieveConfig> achieveConfigs = new List<AchieveConfig>();

        public void OnAfterDeserialize()
        {
            // Runs after Unity loads the list and rebuilds _Dic from it keyed by each config's ID,
            // so lookups see the loaded data.
            Utility_DicSerializ<AchieveConfig, string>.List2Dic(achieveConfigs, out _Dic, x => x.ID);
        }

        public void OnBeforeSerialize()
        {
            Utility_DicSerializ<AchieveConfig, string>.Dic2List(_Dic, out achieveConfigs);
        }
    }
}
