using UnityEngine;
using System;

// 可重复使用的类型
[Serializable]
public class ClassmateData
{
    /// <summary>
    /// Only sex 0 is set by PlayerData.OnReset for the starting classmate.
    /// </summary>
    public int sex; // 0男 1 女
    public int nowBookNumber;
}
