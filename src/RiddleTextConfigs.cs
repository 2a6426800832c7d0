/*
 * Holds riddle text rows from JSON. They are indexed by ID into DataDic after deserialization and
 * written back from the dictionary before serialization.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[System.Serializable]
public class RiddleTextConfigs : ISerializationCallbackReceiver
{
	public Dictionary<int, RiddleTextConfig> DataDic;

	[SerializeField]
	private List<RiddleTextConfig> riddleTextConfigs;


	/// <summary>
	/// Returns null for an ID with no row; RiddleLevelConfig.GetPlots relies on this to skip
	/// missing texts.
	/// </summary>
	public RiddleTextConfig Get(int id)
	{
		RiddleTextConfig dataBase;
		if (this.DataDic.TryGetValue(id, out dataBase))
		{
			return dataBase;
		}
		return null;
	}


	public void OnAfterDeserialize()
	{
		Utility_DicSerializ<RiddleTextConfig, int>.List2Dic(this.riddleTextConfigs, out this.DataDic, x => x.ID);
	}


	public void OnBeforeSerialize()
	{
		Utility_DicSerializ<RiddleTextConfig, int>.Dic2List(this.DataDic, out this.riddleTextConfigs);
	}
}



[System.Serializable]
public class RiddleTextConfig
{

    public int ID;

    public int PlotID;

    public int HintTextID;

    public int TureTextID;



}
