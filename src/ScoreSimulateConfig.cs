/*
 * Holds score simulation rows from JSON. After deserialization each row copies its eight level
 * scores into scoreArray, and on request it draws a random average score from a clamped range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScoreSimulateConfigs
{
    public List<ScoreSimulateConfig> scoreSimulateConfigs;
}

/// <summary>
/// 模拟分数配置
/// </summary>
[System.Serializable]
public class ScoreSimulateConfig : GameDataBase, ISerializationCallbackReceiver
{

    public int ScoreGreater;

    public float[] scoreArray;
    public float ScoreLevel1;
    public float ScoreLevel2;
    public float ScoreLevel3;
    public float ScoreLevel4;

    public float ScoreLevel5;
    public float ScoreLevel6;
    public float ScoreLevel7;
    public float ScoreLevel8;
    public float averageScoreRandMin;
    public float averageScoreRandMax;

    public void OnAfterDeserialize()
    {
        // Rebuilt after every deserialize, which replaces any scoreArray from the JSON; index 0
        // holds ScoreLevel1 and index 7 holds ScoreLevel8.
        scoreArray = new float[] { ScoreLevel1, ScoreLevel2, ScoreLevel3, ScoreLevel4, ScoreLevel5, ScoreLevel6, ScoreLevel7, ScoreLevel8, };

    }

    public void OnBeforeSerialize()
    {

    }

    public int GenAverage()
    {
        // The clamps overwrite the stored bounds to stay within 0..750. Example: min 600 and max
        // 900 become 600..750, and the float draw is truncated toward zero to an int.
        averageScoreRandMin = Mathf.Clamp(averageScoreRandMin, 0f, 750f);
        averageScoreRandMax = Mathf.Clamp(averageScoreRandMax, 0f, 750f);
        return (int)UnityEngine.Random.Range(averageScoreRandMin, averageScoreRandMax);
    }
}
