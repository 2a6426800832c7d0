/*
 * Starts Umeng analytics with the key and channel from AnalyzeAsset when the config passes
 * CheckUmeng, has an app key and the Umeng platform flag is set. A config that fails CheckUmeng
 * returns silently, while a missing key or flag logs a warning.
 */
using UnityEngine;
using EVVANOR;
public class UmengInit
{
    public static void Init()
    {
        var appkey = "";
        var channl = "";
        AnalyzeAsset config = AnalyzeAsset.GetConfig();
        if (AnalyzeAsset.CheckUmeng(config) && config != null)
        {
            appkey = config.UmengAppKey;
            channl = config.UmengChannel;

            if (string.IsNullOrEmpty(appkey))
            {
                Log.w($"渠道 [{EVVANOR_Factory.ChannelName}] ===AnalyzeAsset 中未发现 [友盟] 未配置跳过加载");
                return;
            }

            if (Platform.IsUmeng)
            {
                // 友盟统计
                Umeng.Analytics.StartWithAppKeyAndChannelId(appkey, channl);
                Umeng.Analytics.GetTestDeviceInfo();
                if (Platform.IsDebug)
                {
                    // Verbose SDK logging is turned on only in debug builds.
                    Umeng.Analytics.SetLogEnabled(true);
                }

                Log.i($"=======Umeng========初始化:{appkey}  {channl}");
            }
            else
            {
                Log.w($"渠道 [{EVVANOR_Factory.ChannelName}] ===未设置 [友盟] 宏定义 跳过加载");
            }
        }
    }
}
