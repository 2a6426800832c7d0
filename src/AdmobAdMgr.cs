/*
 * Static entry points for banner, square, interstitial and rewarded ads; as shown, every show and
 * hide call does nothing and every readiness check returns false, so callers that check first
 * never show an ad.
 */
using System;

public class AdmobAdMgr
{
    public static void Create()
    {
    }

    public static void ShowBannerAd()
    {
    }

    public static void HideBannerAd()
    {
    }

    public static void ShowCubeAd()
    {
    }

    public static void HideCubeAd()
    {
    }

    public static void ShowIntertertalAd()
    {
    }

    public static void ShowRewardAd(Action<bool> onAdRewarded)
    {
    }

    public static bool IsBannerLoadReady()
    {
        return false;
    }

    public static bool IsCubeAdLoadReady()
    {
        return false;
    }

    public static bool IsInterstitialLoadReady()
    {
        return false;
    }

    public static bool IsRewardAdLoadReady()
    {
        return false;
    }
}
