/*
 * Groups the player's saved per-mode states into one local-data object. It also holds
 * AnswerGameState's daily play counter and PassTimeUtility, which turns elapsed time into refilled
 * points for any IPassTime value. UpdateInfo adds one point for each full cycle since
 * RecoverTimestamp, up to the maximum, and leaves the unfinished part of the cycle in the
 * timestamp.
 */
using VALNORO.Data;
using System;
using UnityEngine;
using Excavate;
using SchoolMaster;
using ItemSystem;
using Teacher;
using DailyMission;
// 解密相关的玩家数据
[Serializable]
public class PlayState : ILocalData
{
    public PlayHangupStates PlayHangupStates = new PlayHangupStates();
    public PlayRiddleStates PlayRiddleStates = new PlayRiddleStates();
    public HangupItemStates HangupItemStates = new HangupItemStates();
    public AnswerGameState AnswerGameState = new AnswerGameState();
    public Character.OwnCharacterState OwnCharacterState = new Character.OwnCharacterState();
    public DailyMission.DailyMissionState DailyMissionState = new DailyMission.DailyMissionState();
    /// <summary>
    /// 教职工相关数据
    /// </summary>
    public TeacherState TeacherState = new TeacherState();

	public ExcavateState ExcavateState = new ExcavateState();

	public SchoolMasterState SchoolMasterState = new SchoolMasterState();

	public ItemsState ItemsState = new ItemsState();

	/// <summary>
	/// Making each state anew also starts riddle progress again with level 1001 unlocked.
	/// </summary>
	public void OnReset()
	{
		PlayHangupStates = new PlayHangupStates();
		PlayRiddleStates = new PlayRiddleStates();
		HangupItemStates = new HangupItemStates();
		AnswerGameState = new AnswerGameState();
		OwnCharacterState = new Character.OwnCharacterState();
		DailyMissionState = new DailyMissionState();
		TeacherState = new TeacherState();
		ExcavateState = new ExcavateState();
		SchoolMasterState = new SchoolMasterState();
		ItemsState = new ItemsState();
	}
}

[Serializable]
public class AnswerGameState
{
    public int TodayPlayTimes;
    public int TodayBonusLimitTimes;
    public int LastPlayTimeStamp;
    public int LastPlayCDTimeStamp;

    /// <summary>
    /// 检查时间是否以及过去，进入下一天
    /// </summary>
    public void CheckPlayTimes()
    {
        if (LastPlayTimeStamp != default)
        {
            // Both daily counters reset when the stored stamp falls on a different day from the
            // one GetStampDay returns for null; a zero stamp skips the check.
            if (TimeHelp.GetStampDay(LastPlayTimeStamp) != TimeHelp.GetStampDay(null))
            {
                TodayPlayTimes = 0;
                TodayBonusLimitTimes = 0;
            }
        }
    }
    public void RecordPlay()
    {
        // Must run before the stamp is updated; otherwise the comparison would always see the same
        // day.
        CheckPlayTimes();
        LastPlayTimeStamp = TimeHelp.NowTimeStampTicks;
        TodayPlayTimes++;
        LocalDataCtrl.Instance.SavePlayState();
        EventCentre.Broadcast(GameEventType.AnswerStartPlay, new AnswerStartPlayArgs()
        {
            TodayPlayTimes = this.TodayPlayTimes,
        });
    }
    public void RecordCD()
    {
        LastPlayCDTimeStamp = TimeHelp.NowTimeStampTicks;
        LocalDataCtrl.Instance.SavePlayState();
    }
}

public class PassTimeUtility
{
    public static int GetRecoverTimeStampFromCycle(int overPassCycle)
    {
        return TimeHelp.NowTimeStampTicks - overPassCycle;
    }

    public static int GetRecoverTimeStampPassBy(IPassTime passTimeData)
    {
        int now = TimeHelp.NowTimeStampTicks;
        // A timestamp in the future is moved back to now, so the elapsed time is never negative.
        if (passTimeData.RecoverTimestamp > now)
        {
            passTimeData.RecoverTimestamp = now;
        }
        return now - passTimeData.RecoverTimestamp;
    }

    public static string SecondRecoverText(int second)
    {
        if (second <= 0)
        {
            return string.Empty;
        }

        // For example, 125 gives "02:05后+1"; minutes above 99 keep all their digits.
        return $"{(second / 60).ToString().PadLeft(2, '0')}:{(second % 60).ToString().PadLeft(2, '0')}后+1";
    }

    public static bool UpdateInfo(IPassTime passTimeData)
    {
        int remainSecond = 0;
        int remainTotalSecond = 0;

        return UpdateInfo(passTimeData,out remainSecond,out remainTotalSecond);
    }
    public static bool UpdateInfo(IPassTime passTimeData, out int remainSecond,out int remainTotalSecond)
    {
		int current = passTimeData.CurrentValue;
		int limit = passTimeData.MaxValue;
		int cycle = passTimeData.RecoverCycle;

		remainSecond = 0;
		remainTotalSecond = 0;

		//体力max没有持续增加
		if (current >= limit)
		{
            passTimeData.RecoverTimestamp = GetRecoverTimeStampFromCycle(0);
            return false;
        }


        // Example: current 3, max 5, cycle 60 and 250 elapsed give passSecond 10 and four full
        // cycles; RecoverCycle must not be zero because it is used as a divisor.
        int passBySec = GetRecoverTimeStampPassBy(passTimeData);

        int passSecond = passBySec % cycle;
        int passBonusCount = passBySec / cycle;
        int LeftBonusCount = limit - current - passBonusCount;

        remainSecond = Mathf.Max(0, cycle - passSecond);
        remainTotalSecond = Mathf.Max(0, cycle * LeftBonusCount - passSecond);


		if (passBonusCount <= 0) return false;

		//刚好全数吃完奖励
        int final = Mathf.Max(0, passBonusCount + current - limit);
        int obtain = passBonusCount - final;
        if (obtain > 0)
        {
            // Moving the timestamp back by the leftover 10 keeps the unfinished cycle counting
            // toward the next point.
            passTimeData.RecoverTimestamp =  GetRecoverTimeStampFromCycle(passSecond);
            passTimeData.OnGetBonus(obtain);
            return true;
        }

        return false;
    }

}
