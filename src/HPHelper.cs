/*
 * Computes heart-point (HP) figures from player data, character bonuses and the game config. These
 * are current HP, a bonus-raised maximum, a recovery cycle shortened by a percentage bonus, and
 * the time until HP is full. Recovery is anchored on a stored timestamp in the same unit as
 * TimeHelp.NowTimeStampTicks, and each whole cycle since that stamp is worth 1 HP.
 */
using UnityEngine;

public class HPHelper
{
    public static int GetHP()
    {
        return Singleton<PlayerDataCtrl>.Instance._PlayerData.heartPoint;
    }

    public static int GetMaxHP()
    {
        float addMaxHP;
        Singleton<Character.CharacterCtrl>.Instance.GetCharacterBonus(1002, out addMaxHP);
        // The bonus is truncated and then added as a flat amount, e.g. config 10 plus bonus 2.7
        // gives 12.
        return Singleton<LocalConfigsCtrl>.Instance._GameConfig.AutoRecoverMaxHp + (int) addMaxHP;
    }

    public static int GetRecoverCycle()
    {
        float addCycle;
        Singleton<Character.CharacterCtrl>.Instance.GetCharacterBonus(1001, out addCycle);
        var maxCycle = (int) Singleton<LocalConfigsCtrl>.Instance._GameConfig.HpRecoverCycle;
        // The bonus is a percentage cut, e.g. cycle 600 with bonus 25 loses 150 and gives 450. The
        // clamp keeps the result at no less than 60 and no more than the config cycle.
        var deductionCycle = (int) (maxCycle * addCycle * 0.01f);
        return Mathf.Clamp(maxCycle - deductionCycle, 60, maxCycle);
    }
    

    /// <summary>
    /// 设置 恢复HP的起始时间 为当前距离下个恢复周期 passCycle 秒
    /// </summary>
    public static void SetRecoverTimeStampFromCycle(int passCycle = 0)
    {
        // Subtracting passCycle back-dates the stamp, so that many ticks already count toward the
        // next recovery.
        Singleton<PlayerDataCtrl>.Instance._PlayerData.lastRecoverHP_Timestamp = TimeHelp.NowTimeStampTicks - passCycle;
    }

    /// <summary>
    /// 返回 恢复HP的起始时间
    /// </summary>
    /// <returns></returns>
    public static int GetRecoverTimeStamp()
    {
        return Singleton<PlayerDataCtrl>.Instance._PlayerData.lastRecoverHP_Timestamp;
    }

    /// <summary>
    /// 返回 上次恢复HP的时间 到 当前（或指定时间），差值Tick
    /// </summary>
    public static int GetRecoverTimeStampPassBy(int now = -1)
    {
        // A value of zero or less means "use the current time".
        if (now <= 0)
        {
            now = TimeHelp.NowTimeStampTicks;
        }

        var last = GetRecoverTimeStamp();
        return now - last;
    }

    /// <summary>
    /// 恢复满血需要时间 返回周期差值
    /// </summary>
    public static int GetFullHpNeedSecond()
    {
        var playerData = Singleton<PlayerDataCtrl>.Instance._PlayerData;
        
        var lastRecoverTime = playerData.lastRecoverHP_Timestamp;
        var nowTimeStamp = TimeHelp.NowTimeStampTicks;
        if (lastRecoverTime > nowTimeStamp)
        {
            var msg = $"体力恢复开始时间 超过了 当前时间 ，lastRecoverTime:{lastRecoverTime} > nowTimeStamp:{nowTimeStamp}";
            Debug.LogError(msg);
            // A stamp in the future is reset to now, which restarts the cycle with nothing
            // elapsed.
            playerData.lastRecoverHP_Timestamp = TimeHelp.NowTimeStampTicks;
        }

        var passTick = GetRecoverTimeStampPassBy();
        var cycle = GetRecoverCycle();
        var mod = passTick % cycle; //距离下个周期 流逝多久 Tick
        var addHp = passTick / cycle; //由流逝时间所恢复的HP值

        var cur = GetHP(); //当前HP
        var max = GetMaxHP(); //最大HP
        var absHp = max - cur - addHp; //恢复满状态 所需要的差值
        if (absHp <= 0)
        {
            return 0;
        }

        // Example: cycle 300, max 10, cur 6 and 700 ticks passed give addHp 2 and mod 100, so
        // absHp is 2 and the wait is 300*2-100 = 500.
        var still = Mathf.Max(0, cycle * absHp - mod);
        return still;
    }
}
