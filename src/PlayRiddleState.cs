/*
 * Tracks riddle progress per level. PlayRiddleStates keeps RiddleLevelState records, counts the
 * levels that have been cleared and finds the highest unlocked level. Each level state grows its
 * step list as needed to reach PlayProgress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class PlayRiddleStates : SerializationList<RiddleLevelState>
{
	// 通过的关卡数量
	public int TotalClearCount()
	{
		int clearCount = 0;
		foreach (var vK_V in DataDic)
		{
			if (vK_V.Value.ClearCount > 0)
			{
				clearCount++;
			}
		}

		return clearCount;
	}
	public PlayRiddleStates()
	{
		// A new list starts with level 1001 already unlocked.
		_List = new List<RiddleLevelState>() { new RiddleLevelState() { ID = 1001, IsUnlock = true } };
	}
	public RiddleLevelState FindLastUnlock()
	{
		// Sorts by key and keeps the last unlocked entry; when no entry is unlocked, the default
		// pair's Value is null.
		return DataDic.OrderBy(x => x.Key).LastOrDefault(x => x.Value.IsUnlock).Value;
	}
	public int FindLastUnlockID()
	{
		var l = FindLastUnlock();
		if (l == null) return 1001;
		return l.ID;
	}
}
[Serializable]
public class RiddleLevelState : GameDataBase
{
	public int PlayCount;	//总游戏次数  

	public int ClearCount;  //总过关次数  

	public int EducateSucCount;	//教育成功次数  

	public bool HasGetFreeHP; //是否领过免费体力

	public bool IsUnlock;	//解锁状态

	public int PlayProgress;	//游戏当前步数

	public List<RiddleStepState> PlayStep;	//游戏步数数据

	public bool HasGetGift;	//是否领取过深度教育奖励

	public int SucShowGiftTimes; //显示送礼物的次数


	public RiddleStepState CurStep
	{
		get
		{
			if (PlayStep == null)
			{
				PlayStep = new List<RiddleStepState>();
			}
			// Adds empty steps until PlayProgress is a valid index; for example, progress 2 on an
			// empty list adds three steps.
			while (PlayProgress >= PlayStep.Count)
			{
				PlayStep.Add(new RiddleStepState());
			}
			return PlayStep[PlayProgress];
		}
	}
}



[Serializable]
public class RiddleStepState
{
	public bool HasPayHint;     //提示充值  
}
