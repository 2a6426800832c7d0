/*
 * Holds game data by ID in a dictionary and mirrors it into a serialized list through Unity's
 * callbacks: dictionary to list before serialization, list back to a dictionary keyed by ID after
 * deserialization. Get creates and stores a new entry with its ID set when the ID is missing.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public abstract class SerializationList<T>:ISerializationCallbackReceiver
    where T : GameDataBase , new()
{
    public Dictionary<int, T> DataDic = new Dictionary<int, T>();
    [SerializeField]
    protected List<T> _List = new List<T>();

    public T Get(int id)
    {
        if (!DataDic.ContainsKey(id))
        {
            DataDic[id]= new T();
            DataDic[id].ID = id;
        }
        return DataDic[id];
    }

    public void OnAfterDeserialize()
    {
        Utility_DicSerializ<T, int>.List2Dic(
            this._List,
            out this.DataDic,
            x=>x.ID);
    }

    public void OnBeforeSerialize()
    {
        Utility_DicSerializ<T, int>.Dic2List(
            this.DataDic,
            out this._List);
    }
}
