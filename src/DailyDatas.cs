/*
 * Holds data that resets each day and passes each day change on to its DailyPlane counter.
 */
using System;


/// <summary>
/// 每日重置的数据
/// </summary>
[Serializable]
public class DailyDatas : BaseDailyModels, ILocalData
{
	public DailyPlane _DailyPlane = new DailyPlane();
	public void OnReset()
	{
		
	}
	protected override void OnPassDay()
	{
		_DailyPlane.OnPassDay();
	}
}
