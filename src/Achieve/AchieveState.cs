/*
 * Keeps a progress record for each achievement, keyed by ID. The records live in a dictionary,
 * which Unity's serializer does not store, so _Datas mirrors it as a list. Before serialization
 * the dictionary is flattened into _Datas, and after deserialization _Datas is rebuilt into _Dic,
 * keyed by each record's ID. GetData creates records lazily.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using DG.Tweening;

namespace Achieve
{
    [Serializable]
    public class AchieveState : ILocalData, ISerializationCallbackReceiver
    {
        public Dictionary<string, AchieveData> _Dic = new Dictionary<string, AchieveData>();

        [SerializeField]
        private List<AchieveData> _Datas = new List<AchieveData>();

        public void OnAfterDeserialize()
        {
            Utility_DicSerializ<AchieveData, string>.List2Dic(_Datas, out _Dic,
                delegate (AchieveData x) { return x.ID; });
        }

        public void OnBeforeSerialize()
        {
            Utility_DicSerializ<AchieveData, string>.Dic2List(_Dic, out _Datas);
        }

        public void OnReset()
        {
            _Datas = new List<AchieveData>();
            _Dic = new Dictionary<string, AchieveData>();
        }

        public AchieveData GetData(string id)
        {
            // An unknown ID gets a new record with progress "0", which is stored at once, so
            // repeated calls for one ID return the same instance.
            _Dic.TryGetValue(id, out var item);

            if (item == null)
            {
                item = new AchieveData(id);
                _Dic[id] = item;
            }

            return item;
        }
    }

    [Serializable]
    public class AchieveData
    {
        public string ID;

        public bool HasDone;

        public bool HasGetBonus;

        public string CurrentProgress;

        public AchieveData(string ID)
        {
            this.ID = ID;
            this.CurrentProgress = "0";

            this.HasGetBonus = false;
            this.HasDone = false;
        }
    }
}
