/*
 * Counts daily uses of an item up to LimitUseTime, and a day change sets the count back to zero.
 */
using System;
using UnityEngine;

[Serializable]
public class DailyPlane : IDaily
{
	[SerializeField]
	int UsedTimes;
	public int _UsedTime { get => UsedTimes; set => UsedTimes = value; }
	public const int LimitUseTime = 6;

	public void OnPassDay()
	{
		UsedTimes = 0;
	}
	/// <summary>
	/// 使用当前物品
	/// </summary>
	public bool AddUseTime()
	{
		// After six successful calls, later calls return false and save nothing until OnPassDay
		// runs.
		if (UsedTimes >= LimitUseTime)
		{
			return false;
		}
		UsedTimes++;
		LocalDataCtrl.Instance.SaveDailyDatas();
		return true;
	}
}
