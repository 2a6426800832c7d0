using EVVANOR;
using UnityEngine;

public class ProbabilityTool
{
    /// <summary>
    /// 成功率模拟
    /// </summary>
    /// <param name="successRate"></param>
    /// <returns></returns>
    public static bool Simulation(float successRate)
    {
        // successRate is a fraction: 0.25 succeeds when the roll is below 25, about one time in
        // four. A rate of 0 or less never succeeds.
        return Random.Range(0f, 100f) < (successRate * 100f);
    }
}
