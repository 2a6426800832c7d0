/*
 * Base for models that reset once a day. The constructor starts a coroutine that waits for game
 * start and for server time sync. It then runs Check once and repeats it every second through a
 * timer. Check calls PassDay when the clock reaches _NextDayStamp, which moves the stamp forward
 * and runs the subclass's OnPassDay.
 */
using System.Collections;
using System.Collections.Generic;
using EVVANOR;
using UnityEngine;

public abstract class BaseDailyModels
{
    /// <summary>
    /// Starts at 0, so the first Check runs OnPassDay unless the stamp was set earlier.
    /// </summary>
    public int _NextDayStamp;

    protected BaseDailyModels()
    {
        // The hash plus a random value gives each instance its own coroutine key.
        string IWaitSyncServerTime_GUID = this.GetHashCode() + "IWaitSyncServerTime" + Random.value;
        CoroutineManager.Instance.AddCoroutine(IWaitSyncServerTime_GUID, IWaitSyncServerTime());
    }

    System.Collections.IEnumerator IWaitSyncServerTime()
    {
        yield return new WaitUntil(delegate { return GameManager.IsGameStart; });
        yield return new WaitUntil(() => TimeHelp.Instance.IsServerTimeSynced);
        
        CheckOnGameInit();
    }

    void CheckOnGameInit()
    {
        Check();
        ObseveNextDay();
    }

    public void ObseveNextDay()
    {
        Tools.GetNow24OverTimeStamp();
        string timerKey = string.Format("PassDayCheck_{0}", GetHashCode());
        MonoSingleton<TimerManager>.Instance.AddTimerRepeat(timerKey, 1f, () =>
        {
            Check();
        });
    }

    #region 每日重置

    /// <summary>
    /// true=已经到了下一天
    /// </summary>
    /// <returns></returns>
    public bool Check()
    {
        lock (this)
        {
            if (Tools.GetNowTimeStamp() >= _NextDayStamp)
            {
                PassDay();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 新的一天开始 = 00:00
    /// </summary>
    protected virtual int GetNextDayStamp()
    {
        return (int)Tools.GetNow24TimeStamp(true);
    }

    void PassDay()
    {
        // The stamp moves before OnPassDay runs, so a Check made from within it returns false as
        // long as the new stamp lies ahead of now.
        _NextDayStamp = GetNextDayStamp();
        OnPassDay();
    }

    #endregion

    /// <summary>
    /// 每日凌晨
    /// </summary>
    protected abstract void OnPassDay();
}
