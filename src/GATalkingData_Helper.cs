/*
 * Reports tutorial and level progress as TalkingData missions through TDGAMission. NewbieTask
 * walks a fixed chain: the first state starts tracing and begins mission 1. While tracing, each
 * later state completes the previous mission and begins the next, until the fifth puzzle completes
 * the last one and stops tracing. StartLevel and FinishLevel map level IDs to level mission names,
 * and every mission name is localized before it is sent.
 */
using UnityEngine;

public sealed class GATalkingData_Helper
{
    public enum State
    {
        开始引导 = 0,
        进入关卡1 = 1,
        关闭游戏玩法 = 2,
        解开谜题1 = 3,
        解开谜题2 = 4,
        解开谜题3 = 5,
        解开谜题4 = 6,
        解开谜题5 = 7,
    }
    
    private GATalkingData_Helper(){}

    /// <summary>
    /// Held in static memory only, so tracing restarts only when the first state is sent again.
    /// </summary>
    private static bool isInTracing { get; set; }

    public static void NewbieTask(State state)
    {
        switch (state)
        {
            case State.开始引导:
                isInTracing = true;
                SendMission("GA_TakingData_NewbieTask_1");
                break;
            case State.进入关卡1:
                if (isInTracing)
                {
                    SendMission("GA_TakingData_NewbieTask_1", true);
                    SendMission("GA_TakingData_NewbieTask_2");
                }
                break;
            case State.关闭游戏玩法:
                if (isInTracing)
                {
                    SendMission("GA_TakingData_NewbieTask_2", true);
                    // Puzzle missions are named by formatting the localized format text with an
                    // index from 0 to 4. The closing state begins index 0, and puzzle N completes
                    // index N-1 and begins index N, except puzzle 5, which only completes index 4.
                    SendMission(string.Format("GA_TakingData_NewbieTask_3_Format1".ToLanguageChinese(), 0));
                }
                break;
            case State.解开谜题1:
                if (isInTracing)
                {
                    SendMission(string.Format("GA_TakingData_NewbieTask_3_Format1".ToLanguageChinese(), 0), true);
                    SendMission(string.Format("GA_TakingData_NewbieTask_3_Format1".ToLanguageChinese(), 1));
                }
                break;
            case State.解开谜题2:
                if (isInTracing)
                {
                    SendMission(string.Format("GA_TakingData_NewbieTask_3_Format1".ToLanguageChinese(), 1), true);
                    SendMission(string.Format("GA_TakingData_NewbieTask_3_Format1".ToLanguageChinese(), 2));
                }
                break;
            case State.解开谜题3:
                if (isInTracing)
                {
                    SendMission(string.Format("GA_TakingData_NewbieTask_3_Format1".ToLanguageChinese(), 2), true);
                    SendMission(string.Format("GA_TakingData_NewbieTask_3_Format1".ToLanguageChinese(), 3));
                }
                break;
            case State.解开谜题4:
                if (isInTracing)
                {
                    SendMission(string.Format("GA_TakingData_NewbieTask_3_Format1".ToLanguageChinese(), 3), true);
                    SendMission(string.Format("GA_TakingData_NewbieTask_3_Format1".ToLanguageChinese(), 4));
                }
                break;
            case State.解开谜题5:
                if (isInTracing)
                {
                    SendMission(string.Format("GA_TakingData_NewbieTask_3_Format1".ToLanguageChinese(), 4), true);
                    isInTracing = false;
                }
                break;
        }
    }

    /// <summary>
    /// Maps clear steps 1 to 5 onto the puzzle states; any other step is ignored.
    /// </summary>
    public static void NewbieTaskClearStep(int step)
    {
        switch (step)
        {
            case 1:
                NewbieTask(State.解开谜题1);
                break;
            case 2:
                NewbieTask(State.解开谜题2);
                break;
            case 3:
                NewbieTask(State.解开谜题3);
                break;
            case 4:
                NewbieTask(State.解开谜题4);
                break;
            case 5:
                NewbieTask(State.解开谜题5);
                break;
        }
    }

    /// <summary>
    /// Stops tracing, so later states send nothing until the first state runs again.
    /// </summary>
    public static void BreakTracing()
    {
        isInTracing = false;
    }
    
    public static void StartLevel(string levelID)
    {
        if (int.TryParse(levelID, out var intLevelID))
        {
            // Level IDs are offset by 1000, so "1003" becomes mission index 3; IDs that are not
            // integers send nothing.
            int missionIndex = intLevelID - 1000;
            
            SendMission(string.Format("GA_TakingData_MainTask_Level_MissionID_Format1".ToLanguage(), missionIndex));
        }
    }

    public static void FinishLevel(string levelID)
    {
        if (int.TryParse(levelID, out var intLevelID))
        {
            int missionIndex = intLevelID - 1000;
            // 1001 开始关卡
            if (missionIndex >= 1 && missionIndex <= 12)
            {
                SendMission(string.Format("GA_TakingData_MainTask_Level_MissionID_Format1".ToLanguage(), missionIndex),true);
            }
            // 教室引导
            if (missionIndex == 7)
            {
                SendMission("GA_TakingData_MainTask_ClassroomGuide_MissionID_Format1",true);
            }
            // 办公室引导
            if (missionIndex == 13)
            {
                SendMission("GA_TakingData_MainTask_OfficeGuide_MissionID_Format1",true);
            }
        }
    }

    private static void SendMission(string missionID, bool isComplete = false)
    {
        // Every mission name, including names that were already formatted, passes through
        // ToLanguageChinese before it is sent.
        var str = missionID.ToLanguageChinese();
        if (isComplete)
        {
            TDGAMission.OnCompleted(str);
        }
        else
        {
            TDGAMission.OnBegin(str);
        }
    }
}
