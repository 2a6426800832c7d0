/*
 * Describes one trigger setup: an ID and a list of trigger areas, each given as an event ID with a
 * position, size and Z rotation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;


[System.Serializable]
public class RiddleTriggerConfig
{
	public int ID;

	public string map; // 废弃 - 保存key:val代码

	public List<RiddleTrigger> events = new List<RiddleTrigger>();
}

[System.Serializable]
public class RiddleTrigger
{

	public string eventID;
	
    public Vector2 colPos; // 触发器位置
    public Vector2 colSize; // 触发器大小

	public float colAngleZ; // 触发器Z轴旋转度数
	public bool useLocalPos; // 沿用旧的位置参数, 兼容现在的触发器

}
