/*
 * Static ad entry points plus instance result handlers; ShowRewardAd stores the caller's callback
 * in the static OnAdRewarded, and RewardCallBack later invokes it with true whatever flag string
 * arrives. Readiness checks here all return false.
 */
using System;
using UnityEngine;

public class M4399AdsMgr : MonoBehaviour
{
    public static M4399AdsMgr Instance;
    /// <summary>
    /// Static and not cleared after use, so each RewardCallBack call reruns the callback last
    /// passed to ShowRewardAd, if any.
    /// </summary>
    public static Action<bool> OnAdRewarded;
    public Action OnInterestitialClose;
    public bool IsInitOk;
    public static void Create()
    {
    }

    void Init()
    {
    }

    public static void ShowRewardAd(Action<bool> onAdRewarded)
    {
        OnAdRewarded = onAdRewarded;
    }

    public static bool IsRewardAdLoadReady()
    {
        return false;
    }

    public static void ShowBannerAd()
    {
    }

    public static void HideBannerAd()
    {
    }

    public static void ShowIntertertalAd()
    {
    }
    public static void ShowCubeAd()
    {
    }

    public static void HideCubeAd()
    {
    }

    public static bool IsBannerLoadReady()
    {
        return false;
    }

    public static bool IsInterstitialLoadReady()
    {
        return false;
    }

    public static bool IsInterstitialLoadReady2()
    {
        return false;
    }

    public static bool IsFullScreenVideoAdReady()
    {
        return false;
    }

    public static bool IsCubeAdLoadReady()
    {
        return false;
    }

    public static void OnExit()
    {
    }


    /// <summary>
    /// These three handlers each take one string, the signature for messages sent to a GameObject
    /// by method name; the argument is not read.
    /// </summary>
    void InterstitialClose(string str)
    {
        if (OnInterestitialClose != null)
            OnInterestitialClose();
    }

    void RewardCallBack(string flag)
    {
        if (OnAdRewarded != null)
            OnAdRewarded(true);
    }

    void InitCallBack(string str)
    {
        IsInitOk = true;
    }
}
