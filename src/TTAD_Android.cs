/*
 * Connects the ad interface to one Android Java class through static JNI calls, one Java method
 * per operation. The static constructor binds androidCall only on Android; on any other platform
 * it stays null. Because of that, every method checks the platform first and returns false or does
 * nothing off Android. Init reads the ids from a TTAdConfig, trims them and passes them to the
 * Java init method. Readiness methods return the Java boolean as it comes back.
 */
using UnityEngine;
using System;
public  class TTAD_Android : IAdInterface
{
    private static AndroidJavaClass androidCall;
    
    /// <summary>
    /// Runs once, before the type is first used. Off Android, androidCall stays null, which is why
    /// each method below repeats the platform check.
    /// </summary>
    static TTAD_Android()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        AndroidJavaClassMgr.Instance.GetCurrentActivity();
        androidCall = new AndroidJavaClass("com.norvario.toutiaoad.TT_AD");
    }

    /// <summary>
    /// Trim throws on a null field, and TTAdConfig fields default to empty strings. Returns this so
    /// the call can be chained onto construction.
    /// </summary>
    public  TTAD_Android Init(TTAdConfig config)
    {
        string APP_ID = config.AdAppId.Trim();
        string BannerCodeID = config.BannerCodeID.Trim();
        string CubeCodeID = config.CubeCodeID.Trim();
        string InterteristalCodeID = config.InterteristalCodeID.Trim();
        string FullScreenVideoCodeID = config.FullScreenVideoCodeID.Trim();
        string RewardVideoCodeID = config.RewardVideoCodeID.Trim();
        string SplashCodeID = config.SplashCodeID.Trim();
        string APP_Name = config.AppName.Trim();
        string FeedCodeID = config.FeedCodeID.Trim();
     
        // Arguments follow the Java init parameter order, not the config's field order: the splash
        // id comes second and the app name last.
        initTTArg(APP_ID, SplashCodeID, BannerCodeID, CubeCodeID, InterteristalCodeID, FullScreenVideoCodeID, RewardVideoCodeID,FeedCodeID,APP_Name);
        return this;
      
    }

    private static void initTTArg(string APP_ID, string SplashCodeID,  string BannerCodeID, string CubeCodeID, string InterteristalCodeID, string FullScreenVideoCodeID, string RewardVideoCodeID, string FeedCodeID, string APP_Name )
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("init", APP_ID,SplashCodeID, BannerCodeID, CubeCodeID, InterteristalCodeID, FullScreenVideoCodeID, RewardVideoCodeID,FeedCodeID, APP_Name);
    }

    public void RetryInitSdk()
    {
        Debug.LogWarning("-----重新加载sdk 暂时不可用-----");
    }

    public  bool IsBannerReady()
    {
        bool isReady = false;
        if (Application.platform != RuntimePlatform.Android)
        {
            return isReady;
        }
        isReady = androidCall.CallStatic<bool>("IsBannerLoadReady");
        return isReady;
    }

    public  void ShowBannerAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("showBannerAd");
    }

    public  void HideBannerAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("hideBannerAd");
    }

    public  bool IsCubeReady()
    {
        bool isReady = false;
        if (Application.platform != RuntimePlatform.Android)
        {
            return isReady;
        }
        isReady = androidCall.CallStatic<bool>("IsCubeAdLoadReady");
        return isReady;
    }

    public  void ShowClueAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("showCubeAd");
    }

    public  void HideClueAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("hideCubeAd");
    }

    public  bool IsInterAdOk()
    {
        bool isReady = false;
        if (Application.platform != RuntimePlatform.Android)
        {
            return isReady;
        }
        isReady = androidCall.CallStatic<bool>("IsInterstitialLoadReady");
        return isReady;
    }
    /// <summary>
    /// Always reports true, so callers go straight to ShowInterstitialAd_WaitTime. That method adds
    /// no delay and just calls ShowInterstitialAd.
    /// </summary>
    public bool IsInterAd_WaitTimeOk()
    {
        return true;
    }

    public void ShowInterstitialAd_WaitTime()
    {
        ShowInterstitialAd();
    }

    public  void ShowInterstitialAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("showInterteristalAd");
    }

    public  bool IsRewardAdOk()
    {
        bool isReady = false;
        if (Application.platform != RuntimePlatform.Android)
        {
            return isReady;
        }
        isReady = androidCall.CallStatic<bool>("IsRewardAdReady");
        return isReady;
    }

    public  void ShowRewardAd(Action<bool> action)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        AndroidJavaClassMgr.Instance.GetCurrentActivity();
        androidCall.CallStatic("showRewardAd");
    }
    /// <summary>
    /// Shows a rewarded ad with no completion callback.
    /// </summary>
    public void ShowRewardAd2()
    {
        ShowRewardAd(null);
    }
    public bool IsFullScreenVideoAdReady()
    {
        bool isReady = false;
        if (Application.platform != RuntimePlatform.Android)
        {
            return isReady;
        }
        isReady = androidCall.CallStatic<bool>("IsFullScreenVideoAdReady");
        return isReady;
    }
    public void ShowFullScreenVideoAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("showFullScreenVideoAd");
    }
    public  void ShowExpressFeedAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("showExpressFeedAd");
    }
    public void HideExpressFeedAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("hideExpressFeedAd");
    }
    public  bool IsExpressFeedReady()
    {
        bool isReady = false;
        if (Application.platform != RuntimePlatform.Android)
        {
            return isReady;
        }
        // Java method names must match exactly, case included. This one starts lowercase while the
        // other readiness methods start uppercase.
        isReady = androidCall.CallStatic<bool>("isExpressFeedReady");
        return isReady;
    }


}
