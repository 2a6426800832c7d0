/*
 * Ad backend that forwards each IAdInterface call to static methods of one Java class, which the
 * static constructor looks up once, on Android only. Init trims seven IDs from the config asset
 * (app, splash, banner, square, native express, interstitial, rewarded) and passes them to Java
 * init. Off Android androidCall stays null, and each method that touches it checks the platform
 * first, returning false or doing nothing. Full-screen video is answered locally: it is never
 * ready, and showing it does nothing.
 */
using System;
using UnityEngine;

public class GDT_AD_Android : IAdInterface
{
    static AndroidJavaClass androidCall;
    static GDT_AD_Android()
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        var thisActivity = AndroidJavaClassMgr.Instance.GetCurrentActivity();
        androidCall = new AndroidJavaClass("com.norvario.gdtad.GDT_AD");
    }
    public GDT_AD_Android Init(GDTAdConfig config)
    {
        // Trim strips whitespace copied into Inspector fields so it is not sent as part of the
        // IDs.
        string APP_ID = config.AdAppId.Trim();
        string BannerCodeID = config.BannerCodeID.Trim();
        string CubeCodeID = config.CubeCodeID.Trim();
        string InterteristalCodeID = config.InterteristalCodeID.Trim();
        string RewardVideoCodeID = config.RewardVideoCodeID.Trim();
        string SplashCodeID = config.SplashCodeID.Trim();
        string NativeExpressID = config.NativeExpressID.Trim();
        // The argument order here differs from the order the fields are read; initArg and the Java
        // init both take app ID, splash, banner, square, native express, interstitial, rewarded.
        initArg(APP_ID, SplashCodeID, BannerCodeID, CubeCodeID, NativeExpressID, InterteristalCodeID, RewardVideoCodeID);
        // Returns this so creation and setup can be chained.
        return this;
    }
    static void initArg(string APP_ID, string SplashCodeID, string BannerCodeID, string CubeCodeID, string NativeExpressID, string InterteristalCodeID, string RewardVideoCodeID)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;

        // Java receives positional strings; reordering the parameters would send each ID to the
        // wrong slot without any error.
        androidCall.CallStatic("init", APP_ID, SplashCodeID, BannerCodeID, CubeCodeID, NativeExpressID, InterteristalCodeID, RewardVideoCodeID);
    }

    public void RetryInitSdk()
    {
        // Only logs that reloading the SDK is temporarily unavailable.
        Debug.LogWarning("-----重新加载sdk 暂时不可用-----");
    }

    public bool IsBannerReady()
    {
        bool ret = false;
        if (Application.platform != RuntimePlatform.Android)
            return ret;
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
        // Always true, so the _WaitTime show below is the same as a plain interstitial show.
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
        // Must match the Java method name exactly as spelled.
        androidCall.CallStatic("showInterteristalAd");
    }

    public bool IsRewardAdOk()
    {
        bool ret = false;
        if (Application.platform != RuntimePlatform.Android)
            return ret;
        // Names are resolved by string at run time; this reward pair differs from the other
        // backends' names, so copying code between them needs care.
        ret = androidCall.CallStatic<bool>("IsRewardVideoADReady");
        return ret;
    }

    public void ShowRewardAd(Action<bool> action)
    {
        if (Application.platform != RuntimePlatform.Android)
            return;
        var thisActivity = AndroidJavaClassMgr.Instance.GetCurrentActivity();
        androidCall.CallStatic("ShowRewardVideoAD");
    }
    public void ShowRewardAd2() { ShowRewardAd(null); }

    public bool IsFullScreenVideoAdReady()
    {
        // Never ready on any platform, so callers that check first never reach the empty show
        // method below.
        return false;
    }
    public void ShowFullScreenVideoAd()
    {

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
        ret = androidCall.CallStatic<bool>("isExpressFeedReady");
        return ret;
    }
}
