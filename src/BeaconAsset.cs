/*
 * Loads the per-channel Tencent Beacon settings asset from Resources and checks that it holds the
 * keys it needs. GetConfig caches only a successful load, so a missing asset is looked up again on
 * each later call. CheckBeacon shows a native alert and returns false when the asset is null or
 * either field is empty.
 */
using System.IO;
using UnityEngine;
using EVVANOR;


[CreateAssetMenu(fileName = "BeaconAsset", menuName = "EVVANOR/腾讯灯塔统计", order = 2004)]
public class BeaconAsset : ScriptableObject
{
    [Header("----------腾讯灯塔 统计---------------")]
    public string AppKey = "";
    public string ChannelID = "";

    [Header("----------不用填写---------------")]
    public string Version = "";

    static BeaconAsset m_config = null;
    static bool isGet = false;

    public static BeaconAsset GetConfig()
    {
        if (isGet == true) return m_config;

        BeaconAsset aconfig = null;
        var path = "";
        // Android loads Resources/EVVANOR/<platform>/<channel>/BeaconAsset; iOS loads
        // Resources/EVVANOR/<platform>/BeaconAsset.
        string unityPath = "EVVANOR/" + Tools.GetPlatformName();
        var channelName = EVVANOR_Factory.ChannelName;

        // With no channel name the path stays empty and nothing is loaded, so the method returns
        // null.
        if (!string.IsNullOrEmpty(channelName))
        {
            if (Platform.IsAndroid)
                path = Path.Combine(unityPath, channelName);
            else if (Platform.IsiOS)
                path = unityPath;

            // On a platform that is neither Android nor iOS, path is still empty here, so the
            // asset is looked up as "BeaconAsset" at the Resources root.
            path = Path.Combine(path, "BeaconAsset");
            aconfig = Resources.Load<BeaconAsset>(path);
        }

        if (aconfig == null)
        {
            var msg = $"==渠道 [{unityPath}/{channelName}] 缺少 BeaconAsset 配置\n请在{path} 添加";
            return aconfig;
        }
        
        // Only a loaded asset reaches this point, so a failed lookup is never cached as a result.
        isGet = true;
        m_config = aconfig;
        return aconfig;
    }

    public static bool CheckBeacon(BeaconAsset aconfig)
    {
        var AppKey = "";
        var ChannelID = "";
        BeaconAsset config = aconfig;
        if (config != null)
        {
            AppKey = config.AppKey;
            ChannelID = config.ChannelID;
        }

        // A null config leaves both values empty and so takes this branch too.
        if(string.IsNullOrEmpty(AppKey) || string.IsNullOrEmpty(ChannelID))
        {
            Tools.ShowNativeAlert("警告",$"使用了[腾讯灯塔]统计,但是你没配置ID");
            return false;
        }
        
        return true;
    }
}
