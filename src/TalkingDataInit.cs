/*
 * Starts TalkingData analytics from the AnalyzeAsset config and skips with a warning when no app
 * ID is set or the TalkingData platform flag is off. The channel name is chosen in steps, each
 * overriding the last. The device ID is then registered as an anonymous account tagged with the
 * app version.
 */
using UnityEngine;
using EVVANOR;

/// <summary>
/// TalkingData 统计
/// https://www.talkingdata.com/joint_ota/open/doc/238/826.html
/// </summary>
public class TalkingDataInit
{
    public static void Init()
    {
        string appID = "";
        var analyze = AnalyzeAsset.GetConfig();
        if (analyze != null)
        {
            appID = analyze.TalkingDataAppId;
        }

        if (string.IsNullOrEmpty(appID))
        {
            Log.w($"渠道 [{EVVANOR_Factory.ChannelName}] ===AnalyzeAsset 中未发现 TalkingData 未配置跳过加载");
            return;
        }

        var channel = Tools.GetChannelStr();
        // These two placeholder channels fall back to the factory's channel name.
        if (channel == "C_Other" || channel == "C_None") channel = EVVANOR_Factory.ChannelName; // 统一名称
        // analyze is non-null here, because a null config leaves appID empty and returns above. A
        // configured channel replaces the detected one, except for C_PoJie, which keeps the label
        // set on the next line.
        if (!string.IsNullOrEmpty(analyze.TalkingDataChannel) && channel != "C_PoJie")
        {
            channel = analyze.TalkingDataChannel;
        }
        if (channel == "C_PoJie") channel = "破解"; // 破解女娲的编译相同Hash,所以需要手动写入名字区分

        if (Platform.IsTalkingData) // 自己添加 TalkingData 宏定义
        {
            TalkingDataGA.OnStart(appID, channel);
            Log.i($"=== TalkingData Init appID:{appID}     Channel:{channel}");

            // 设置帐号 v3.9.0 及以上
            TDGAAccount account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
            // 设置帐户类型。
            account.SetAccountType(AccountType.ANONYMOUS);
            account.SetGameServer(Tools.GetAppVersion()); // 应用版本号
            Log.i($"=== TalkingData SetGameServer: {Tools.GetAppVersion()} ");
        }
        else
        {
            Log.w($"渠道 [{EVVANOR_Factory.ChannelName}] ===未设置 [TalkingData] 宏定义 跳过加载");
        }
    }
}
