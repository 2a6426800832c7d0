/*
 * Ad backend that forwards each IAdInterface call to static methods of one Java class, which the
 * static constructor looks up once. Off Android the class is never loaded and androidCall stays
 * null. Every method that touches androidCall checks the platform first, so readiness checks
 * return false and show or hide calls return without effect. Init passes the four ad-unit IDs from
 * the config asset to the Java init method.
 */
using System;
using UnityEngine;

public class FBAD_Android : IAdInterface
{
    /// <summary>
    /// Null until the static constructor runs on Android; shared by all instances.
    /// </summary>
    static AndroidJavaClass androidCall;
    static FBAD_Android()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        var thisActivity = AndroidJavaClassMgr.Instance.GetCurrentActivity();
        androidCall = new AndroidJavaClass("com.norvario.fbad.FB_AD");
    }
    public FBAD_Android Init(FBAdConfig config)
    {
        // Trimming removes stray spaces or newlines pasted into the Inspector field, which would
        // otherwise be sent to Java as part of the ID.
        string bannerCodeID = config.BannerCodeID.Trim();
        string cubeCodeID = config.CubeCodeID.Trim();
        string interteristalCodeID = config.InterteristalCodeID.Trim();
        string rewardVideoCodeID = config.RewardVideoCodeID.Trim();
        initArg(bannerCodeID, cubeCodeID, interteristalCodeID, rewardVideoCodeID);
        // Returns this so construction and setup fit in one expression, e.g. new
        // FBAD_Android().Init(config).
        return this;
    }
    static void initArg(string BannerCodeID, string CubeCodeID, string InterteristalCodeID, string RewardVideoCodeID)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        // Arguments are matched by position, so this order (banner, square, interstitial,
        // rewarded) must match the Java init signature.
        androidCall.CallStatic("init", BannerCodeID, CubeCodeID, InterteristalCodeID, RewardVideoCodeID);
    }


    public void RetryInitSdk()
    {
        // Reinitialization is not offered; the call only logs a warning whose text says reloading
        // the SDK is temporarily unavailable.
        Debug.LogWarning("-----重新加载sdk 暂时不可用-----");
    }

    public bool IsBannerReady()
    {
        bool ret = false;
        if (Application.platform != RuntimePlatform.Android)
            return ret;
        // Java method names are resolved by string at run time, so a spelling that differs from
        // the Java side only fails when this line runs.
        ret = androidCall.CallStatic<bool>("IsBannerLoadReady");
        return ret;
    }

    public void ShowBannerAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        androidCall.CallStatic("showBannerAd");
    }

    public void HideBannerAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        androidCall.CallStatic("hideBannerAd");
    }

    public bool IsCubeReady()
    {
        bool ret = false;
        if (Application.platform != RuntimePlatform.Android)
            return ret;
        ret = androidCall.CallStatic<bool>("IsCubeAdLoadReady");
        return ret;
    }

    public void ShowClueAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        androidCall.CallStatic("showCubeAd");
    }

    public void HideClueAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        androidCall.CallStatic("hideCubeAd");
    }

    public bool IsInterAdOk()
    {
        bool ret = false;
        if (Application.platform != RuntimePlatform.Android)
            return ret;
        ret = androidCall.CallStatic<bool>("IsInterstitialLoadReady");
        return ret;
    }

    public bool IsInterAd_WaitTimeOk()
    {
        // Always true: this backend applies no waiting period between interstitials, so the
        // _WaitTime variants below behave the same as the plain ones.
        return true;
    }

    public void ShowInterstitialAd_WaitTime()
    {
        ShowInterstitialAd();
    }

    public void ShowInterstitialAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        // The string must stay exactly as written to match the Java method name.
        androidCall.CallStatic("showInterteristalAd");
    }

    public bool IsRewardAdOk()
    {
        bool ret = false;
        if (Application.platform != RuntimePlatform.Android)
            return ret;
        ret = androidCall.CallStatic<bool>("IsRewardAdReady");
        return ret;
    }

    public void ShowRewardAd(Action<bool> action)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        var thisActivity = AndroidJavaClassMgr.Instance.GetCurrentActivity();
        androidCall.CallStatic("showRewardAd");
    }

    public void ShowRewardAd2() { ShowRewardAd(null); }

    public bool IsFullScreenVideoAdReady()
    {
        bool ret = false;
        if (Application.platform != RuntimePlatform.Android)
            return ret;
        ret = androidCall.CallStatic<bool>("IsFullScreenVideoAdReady");
        return ret;
    }

    public void ShowFullScreenVideoAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        androidCall.CallStatic("showFullScreenVideoAd");
    }

    // 信息流
    public void ShowExpressFeedAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        androidCall.CallStatic("showExpressFeedAd");
    }

    public void HideExpressFeedAd()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        androidCall.CallStatic("hideExpressFeedAd");
    }

    public bool IsExpressFeedReady()
    {
        bool ret = false;
        if (Application.platform != RuntimePlatform.Android)
            return ret;
        // The first letter is lowercase here, unlike the other readiness queries; it must match
        // the Java name.
        ret = androidCall.CallStatic<bool>("isExpressFeedReady");
        return ret;
    }
}
