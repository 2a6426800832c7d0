/*
 * Holds the deserialized list of item configs. After Unity deserializes it, ExcavateItemsDic is
 * rebuilt from that list, keyed by each config's ID, for lookups.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Excavate
{
    [System.Serializable]
    public class ExcavateItemsConigs : ISerializationCallbackReceiver
    {
        public  Dictionary<string, ExcavateItemsConig> ExcavateItemsDic;
        [SerializeField]
        private List<ExcavateItemsConig> excavateItemsConigs;
        public List<ExcavateItemsConig> GetList()
        {
            return excavateItemsConigs;
        }

        public void OnAfterDeserialize()
        {
            Utility_DicSerializ<ExcavateItemsConig, string>.List2Dic(excavateItemsConigs, out ExcavateItemsDic,
                (ExcavateItemsConig x) => { return x.ID; });
        }

        /// <summary>
        /// Left empty, so edits made to ExcavateItemsDic are not written back into the serialized
        /// list.
        /// </summary>
        public void OnBeforeSerialize()
        {
        }
    }
}
