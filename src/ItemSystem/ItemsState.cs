/*
 * Holds the saved item state. Unity serializes the two lists, while the rest of the code works
 * with the dictionaries keyed by item ID. Before serialization the dictionaries are copied into
 * the lists, and after deserialization the lists are turned back into dictionaries.
 */
using System.Collections.Generic;

namespace ItemSystem
{
    [System.Serializable]
    public class ItemsState : ILocalData, UnityEngine.ISerializationCallbackReceiver
    {
        [UnityEngine.SerializeField]
        List<UseableItemsData> _UseableItems = new List<UseableItemsData>();
        /// <summary>
        /// This is the runtime lookup and is rebuilt from _UseableItems on deserialization.
        /// </summary>
        public Dictionary<string, UseableItemsData> _UseableItemsDic = new Dictionary<string, UseableItemsData>();

        [UnityEngine.SerializeField]
        List<CollectableItemsData> _CollectableItems = new List<CollectableItemsData>();
        /// <summary>
        /// UseableItemsCtrl and CollectableItemsCtrl read and add records through these
        /// dictionaries.
        /// </summary>
        public Dictionary<string, CollectableItemsData> _CollectableItemsDic = new Dictionary<string, CollectableItemsData>();

        public void OnReset()
        {
        }

        public void OnAfterDeserialize()
        {
            Utility_DicSerializ<UseableItemsData, string>.List2Dic(_UseableItems, out _UseableItemsDic, (x) => { return x.ID; });
            Utility_DicSerializ<CollectableItemsData, string>.List2Dic(_CollectableItems, out _CollectableItemsDic, (x) => { return x.ID; });
        }

        public void OnBeforeSerialize()
        {
            Utility_DicSerializ<UseableItemsData, string>.Dic2List(_UseableItemsDic, out _UseableItems);
            Utility_DicSerializ<CollectableItemsData, string>.Dic2List(_CollectableItemsDic, out _CollectableItems);
        }
    }

    public class BaseItemData
    {
        public string ID;
    }

    [System.Serializable]
    public class UseableItemsData : BaseItemData
    {
        /// <summary>
        /// UseableItemsCtrl.ReleaseItem subtracts from this count only when the result stays at 0
        /// or above.
        /// </summary>
        public int Count;
    }

    [System.Serializable]
    public class CollectableItemsData : BaseItemData
    {
        public int FragmentNumber;
        /// <summary>
        /// Set by NeedPopRecallNotice, so the recall notice for a completed item pops once. Because
        /// it is saved, it stays off after a reload.
        /// </summary>
        public bool HasNoticeRecall;
    }

}
