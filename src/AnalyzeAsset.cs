/*
 * Holds per-channel analytics keys in an editor-created asset and finds the one for the current
 * channel at runtime. GetConfig builds a Resources path from the platform and
 * EVVANOR_Factory.ChannelName, loads the asset, and caches it in static fields once a load
 * succeeds. Each Check method takes that asset, shows a native alert and returns false when the
 * keys it reads are filled in. It returns true when the config is null or those keys are null or
 * empty. BDTrackAdapter.Init calls CheckBDAction before it goes on.
 */
using UnityEngine;
using System.IO;
using EVVANOR;

[CreateAssetMenu(fileName = "AnalyzeAsset", menuName = "EVVANOR/AnalyzeAsset")]
public class AnalyzeAsset : ScriptableObject
{
    /// <summary>
    /// Cached result of GetConfig; it is read only once isGet is true.
    /// </summary>
    private static AnalyzeAsset m_config;
    static bool isGet;
    public static AnalyzeAsset GetConfig()
    {
        // isGet is set only after a successful load, so a missing asset is looked up again on
        // every call and is never cached as null.
        if (isGet)
        {
            return m_config;
        }
        AnalyzeAsset config = null;
        string aa_path = "";
        string _dirPath = "EVVANOR/" + Tools.GetPlatformName();
        string _key = EVVANOR_Factory.ChannelName;
        // With no channel name, no load is tried, config stays null and the method returns null.
        if (!string.IsNullOrEmpty(_key))
        {
            // On Android the path is EVVANOR/<platform>/<channel>/AnalyzeAsset. On iOS it is
            // EVVANOR/<channel>/AnalyzeAsset. Any other platform loads AnalyzeAsset from the
            // Resources root.
            if (Platform.IsAndroid)
            {
                aa_path = Path.Combine(_dirPath, _key);
            }
            else if (Platform.IsiOS)
            {
                _dirPath = "EVVANOR/" + _key;
                aa_path = _dirPath;
            }
            aa_path = Path.Combine(aa_path, "AnalyzeAsset");
            config = Resources.Load<AnalyzeAsset>(aa_path);
        }
        // A failed load leaves isGet and m_config unchanged and returns null to the caller.
        if (config == null)
        {
            string mesg = "==渠道 [" + _dirPath + "/" + _key + "] 缺少 AnalyzeAsset 配置" + "\n请在" + aa_path + " 添加";
            return config;
        }
        isGet = true;
        m_config = config;
        return config;
    }

    public static bool CheckUmeng(AnalyzeAsset aconfig)
    {
        string appKey = "";
        AnalyzeAsset config = aconfig;
        if (config != null)
        {
            appKey = config.UmengAppKey;
            string appChannel = config.UmengChannel;
        }
        // Only UmengAppKey decides the result: any non-empty key shows the alert and returns
        // false.
        if (!string.IsNullOrEmpty(appKey))
        {
            Tools.ShowNativeAlert("警告", "你配置了友盟统计ID,但是你没有使用宏定义", "确定", "", null, null);
            return false;
        }
        return true;
    }

    public static bool CheckGDTAction(AnalyzeAsset aconfig)
    {
        string appID = "";
        string appSecretKey = "";
        AnalyzeAsset config = aconfig;
        if (config != null)
        {
            appID = config.GDTActionAppID;
            appSecretKey = config.GDTActionSecretKey;
            string appChannel = config.GDTActionChannel;
        }
        // Either field filled is enough to fail, so an ID with an empty key still shows the alert
        // and returns false.
        if (!string.IsNullOrEmpty(appID) || !string.IsNullOrEmpty(appSecretKey))
        {
            Tools.ShowNativeAlert("警告", "你配置 [广点通] 归因ID,但是你没有使用[宏定义]", "确定", "", null, null);
            return false;
        }
        return true;
    }

    public static bool CheckBDAction(AnalyzeAsset aconfig)
    {
        string appID = "";
        string appSecretKey = "";
        AnalyzeAsset config = aconfig;
        if (config != null)
        {
            appID = config.BDActionAppID;
            // BDActionAppName is checked in the place a secret key takes in CheckGDTAction.
            appSecretKey = config.BDActionAppName;
        }
        if (!string.IsNullOrEmpty(appID) || !string.IsNullOrEmpty(appSecretKey))
        {
            Tools.ShowNativeAlert("警告", "你配置 [数说] 归因[ID],但是你没有使用[宏定义]", "确定", "", null, null);
            return false;
        }
        return true;
    }

    [Header("BuglyFor--AppID")]
    public string BuglyAppID = "";

    [Header("TalkingData--AppID"), Space(20)]
    public string TalkingDataAppId = "";

    [Header("TalkingData--渠道名称,可以不填会有默认设置")]
    public string TalkingDataChannel = "";

    [Header("友盟--AppKey"), Space(20)]
    public string UmengAppKey = "";

    [Header("友盟--渠道名称")]
    public string UmengChannel = "";

    [Header("优量汇归因安卓--行为数据ID"), Space(20)]
    public string GDTActionAppID = "";

    [Header("优量汇归因安卓--SecretKey")]
    public string GDTActionSecretKey = "";

    [Header("优量汇归因安卓--渠道名称")]
    public string GDTActionChannel = "";

    [Header("巨量引擎&穿山甲归因安卓--AppID"), Space(30)]
    public string BDActionAppID = "";

    public string BDActionAppName = "";
}
