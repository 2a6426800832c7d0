/*
 * Base class for JSON tables that need an ID lookup. Subclasses expose the serialized list and an
 * ID getter, and deserialization indexes the list into _Dic.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;


public abstract class SimpleConfigs< T_Type, T_ID > : ISerializationCallbackReceiver
{
	#region ========= ISerializationCallbackReceiver ========

    protected abstract List<T_Type> _List { get; set; }
    protected abstract T_ID GetID(T_Type instance);


	public virtual void OnBeforeSerialize()
	{
	}

	public virtual void OnAfterDeserialize()
	{
		Utility_DicSerializ<T_Type, T_ID>.List2Dic(_List, out _Dic, x => this.GetID(x));
	}
    #endregion

	/// <summary>
	/// Returns default(T_Type) when the ID is missing, which is null for classes.
	/// </summary>
	public virtual T_Type Find(T_ID id)
	{
		T_Type v;
		this._Dic.TryGetValue(id, out v);
		return v;
	}

    public Dictionary<T_ID, T_Type> _Dic = new Dictionary<T_ID, T_Type>();
}
