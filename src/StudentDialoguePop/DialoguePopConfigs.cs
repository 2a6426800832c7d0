/*
 * Holds the serialized student lines and, once Unity deserializes the list, builds the ID lookup
 * from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StudentDialoguePop
{
    /// <summary>
    /// Student lines, keyed by ID after loading.
    /// </summary>
    [Serializable]
    public class DialoguePopConfigs : ISerializationCallbackReceiver
    {
        public List<DialoguePopConfig> dialoguePopConfigs;
        public Dictionary<string, DialoguePopConfig> _Dic;

        public void OnAfterDeserialize()
        {
            Utility_DicSerializ<DialoguePopConfig, string>.List2Dic(dialoguePopConfigs, out _Dic, x => x.ID);
        }

        /// <summary>
        /// Serialization adds nothing, since _Dic is derived from the list.
        /// </summary>
        public void OnBeforeSerialize()
        {
        }
    }
}
