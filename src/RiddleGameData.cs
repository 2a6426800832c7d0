/*
 * Gathers one riddle level's trigger, level and text configs and the player's saved state by level
 * ID, so gameplay can read them from one object. IsWholeData tells whether the level config, a
 * non-empty text list and the state were all found.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

// 关卡玩法数据
[Serializable]
public class RiddleGameData
{
	public int ID;
	public RiddleTriggerConfig _RiddleTriggerConfig;   //触发配置
	public RiddleLevelConfig _RiddleLevelConfig;//剧情相关
	public List<RiddleTextConfig> _RiddleTextConfigs;   //关卡文本配置
	/// <summary>
	/// Left out of serialization; the constructor looks the state up again.
	/// </summary>
	[NonSerialized]
	public RiddleLevelState _RiddleLevelState;//玩家记录

	public int LevelCount { get; }


	// 判断是否读好数据
	public bool IsWholeData
	{
		get
		{
			return _RiddleLevelConfig != null &&
				_RiddleTextConfigs != null && _RiddleTextConfigs.Count > 0 &&
				_RiddleLevelConfig != null &&
				_RiddleLevelState != null;
		}
	}




	public RiddleGameData(int levelID)
	{
		ID = levelID;
		_RiddleTriggerConfig = LocalConfigsCtrl.Instance._RiddleTriggerConfigs?.Get(levelID);
		_RiddleLevelConfig = LocalConfigsCtrl.Instance._RiddleLevelConfigs?.Get(levelID);
		_RiddleTextConfigs = _RiddleLevelConfig?.GetPlots();
		_RiddleLevelState = LocalDataCtrl.Instance._PlayState?.PlayRiddleStates.Get(levelID);
		// LevelCount is the number of trigger events for the level.
		LevelCount = _RiddleTriggerConfig.events.Count;
	}

	public RiddleTextConfig GetTextSafe(int index)
	{
		// A null list or an index past its end logs an error and returns an empty config instead
		// of throwing.
		if (_RiddleTextConfigs == null || index >= _RiddleTextConfigs.Count)
		{
			Debug.LogError($"ID = {this.ID} 关卡异常 ,index = {index},请检查");
			return new RiddleTextConfig();
		}
		return _RiddleTextConfigs[index];
	}
}
