/*
 * Holds the player's core counters and timestamps as saved local data, and OnReset fills in
 * starting values from the game config. The class-committee patrol time combines a stored time
 * with two flags, and the public wrappers decide which of them callers see.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 游戏中玩家数据
[Serializable]
public class PlayerData : ILocalData
{
	public int ID = 1001;
	public int heartPoint;
	public string learnPoint = "0";
	public int starPoint;
	public int preparePoint;
	public float dayRemaining = 100f;
	public int lastFocusResumeTimestamp = -1;
	public int lastFocusLoseTimestamp = -1;
	public int keyConut;
	public List<ClassmateData> studentTotal;               //	Clone来的同学数据


	[SerializeField]
	float ClassCommitteePatrolTimeRemain;
	[SerializeField]
	bool isClassCommitteeEternal;
	[SerializeField]
	bool ClassCommitteeEternalActive = true;//默认无限时长并且,开学之后开始
	public float _ClassCommitteePatrolTimeRemain
	{
		get
		{
			// Eternal mode overrides the stored time: it gives 9999 while active and 0 while
			// inactive. Setting the value still writes the stored field.
			if (isClassCommitteeEternal)
			{
				if (ClassCommitteeEternalActive)
				{
					return 9999;
				}
				return 0;
			}
			else
			{
				return ClassCommitteePatrolTimeRemain;
			}
		}
		set
		{
			ClassCommitteePatrolTimeRemain = value;
		}
	}
	public bool _IsClassCommitteeEternal
	{
		get { return isClassCommitteeEternal; }
		set { isClassCommitteeEternal = value; }
	}
	public bool _ClassCommitteeEternalActive
	{
		get
		{
			// Active counts only while eternal mode is also on; the setter changes just the active
			// flag and broadcasts the new value.
			return isClassCommitteeEternal && ClassCommitteeEternalActive;
		}
		set
		{
			ClassCommitteeEternalActive = value;
			EventCentre.Broadcast(GameEventType.OnClasscommitteeEternalActiveChanged, new OnClasscommitteeEternalActiveChangedArgs(ClassCommitteeEternalActive));
		}
	}


	public int offLineBonusFrom_Timestamp;               //离线奖励模式计算起点
	public int lastRecoverHP_Timestamp;                  //体力的timeStamp;


	public void OnReset()
	{
		lastRecoverHP_Timestamp = TimeHelp.NowTimeStampTicks;
		heartPoint = LocalConfigsCtrl.Instance._GameConfig.DefaultHP;
		learnPoint = LocalConfigsCtrl.Instance._GameConfig.DefaultLearnPoint.ToString();
		dayRemaining = LocalConfigsCtrl.Instance._GameConfig.MatriculateCycle;
		// A new player starts with one classmate of sex 0 and three keys.
		studentTotal = new List<ClassmateData>() { new ClassmateData() { sex = 0 } };
		keyConut = 3;
	}

	/// <summary>
	/// 获取玩家暂时离开游戏的持续时间，正常情况下都应为 0
	/// </summary>
	/// <returns></returns>
	public int GetLeaveGameTime()
	{
		// If either stamp is at or below 1000000000, including the -1 default, the result is 0.
		if (lastFocusResumeTimestamp <= 1000000000 || lastFocusLoseTimestamp <= 1000000000)
		{
			return 0;
		}

		return Mathf.Max(0, lastFocusResumeTimestamp - lastFocusLoseTimestamp);
	}

	/// <summary>
	/// 添加cm巡视时间
	/// </summary>
	/// <param name="append"></param>
	public void AddCmTime(float append)
	{
		// A negative remainder is set to zero first, so -5 plus 30 leaves 30, not 25.
		ClassCommitteePatrolTimeRemain = Mathf.Max(0, ClassCommitteePatrolTimeRemain);
		ClassCommitteePatrolTimeRemain += append;
		EventCentre.Broadcast(GameEventType.OnAddCmTime_NoArgs);
	}
}
