/*
 * Lets Unity serialize a string-keyed teacher dictionary by mirroring it in a list. Before
 * serialization the dictionary is written to _List, and after deserialization _Dic is rebuilt from
 * that list, keyed by each entry's ID.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Teacher
{
    [System.Serializable]
    public class TeacherCharacterState : ISerializationCallbackReceiver
    {
        [SerializeField]
        private List<TeacherCharacterData> _List;
        public Dictionary<string, TeacherCharacterData> _Dic;
        public TeacherCharacterState()
        {
            this._Dic = new Dictionary<string, TeacherCharacterData>();
            this._List = new List<TeacherCharacterData>();
        }

        public void OnAfterDeserialize()
        {
            Utility_DicSerializ<TeacherCharacterData, string>.List2Dic(_List, out _Dic, (x => { return x.ID; }));
        }

        public void OnBeforeSerialize()
        {
            Utility_DicSerializ<TeacherCharacterData, string>.Dic2List(_Dic, out _List);
        }
    }
}
