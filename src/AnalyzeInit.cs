/*
 * Starts the analytics services in a fixed order: TalkingDataInit, UmengInit and BeaconAction
 * first, then Bugly using BuglyAppID from the channel's AnalyzeAsset. Bugly starts only when that
 * ID is set and Platform.IsBugly is true; otherwise a warning naming the channel is logged.
 */
using UnityEngine;
using EVVANOR;

public class AnalyzeInit
{
    public static void Init()
    {
        TalkingDataInit.Init();
        UmengInit.Init();
        BeaconAction.Init();
        string appID = "";
        /*支持多渠道*/
        AnalyzeAsset config = AnalyzeAsset.GetConfig();
        if (config != null)
        {
            appID = config.BuglyAppID;
        }
        if (!string.IsNullOrEmpty(appID))
        {
            if (Platform.IsBugly)
            {
                // The same ID is passed as both arguments.
                EVVANOR_Factory.InitBugly(appID, appID);
            }
            else
            {
                Log.w("渠道 [" + EVVANOR_Factory.ChannelName + "] ===未设置 [Bugly] 宏定义 跳过加载");
            }
        }
        else
        {
            Log.w("渠道 [" + EVVANOR_Factory.ChannelName + "] ===AnalyzeAsset 中未发现 [Bugly] ID 跳过加载");
        }
    }
}
