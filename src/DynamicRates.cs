/*
 * Two serializable types hook Unity's serialization callbacks: FooDabaList holds a list of
 * FooData, and only FooData acts, logging a fixed message after each deserialization.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 需要序列化的列表
/// </summary>
[System.Serializable]
public class FooDabaList :ISerializationCallbackReceiver
{
    public List<FooData> _Data;

    public void OnAfterDeserialize()
    {
    }

    public void OnBeforeSerialize()
    {
    }
}

[System.Serializable]
public class FooData:ISerializationCallbackReceiver
{
    public void OnAfterDeserialize()
    {
        Debug.Log("AAAAA");
    }

    public void OnBeforeSerialize()
    {
    }
}
