/*
 * Static front for showing and hiding banner, interstitial, cube and rewarded ads. Each call is
 * forwarded to the IAdInterface stored in m_Ad, and every show or hide call does nothing while
 * m_Ad is null. The ready checks return false as written. The instance methods that take a string
 * act as callbacks: they set IsInitOk, log the string, or invoke the interstitial-close or reward
 * delegates.
 */
using System;
using UnityEngine;

public class GDTAdsMgr : MonoBehaviour
{
    public static GDTAdsMgr Instance;
    private static IAdInterface m_Ad;

    public static Action<bool> OnAdRewarded;
    public Action OnInterestitialClose;
    public bool IsInitOk = false;

    public static void Create()
    {
        
    }

    private static void Init()
    {
    }

    #region Banner
    public static void ShowBannerAd()
    {
        if (null != m_Ad)
        {
            m_Ad.ShowBannerAd();
        }
    }

    public static void HideBannerAd()
    {
        if (null != m_Ad)
        {
            m_Ad.HideBannerAd();
        }
    }
    #endregion

    #region Interstitial
    public static void ShowIntertertalAd()
    {
        if(null != m_Ad)
        {
            m_Ad.ShowInterstitialAd();
        }
    }
    #endregion

    #region Cube
    public static void ShowCubeAd()
    {
        if(null != m_Ad)
        {
            m_Ad.ShowClueAd();
        }
    }

    public static void HideCubeAd()
    {
        if(null != m_Ad)
        {
            m_Ad.HideClueAd();
        }
    }
    #endregion

    #region Ad Callback

    public static bool IsBannerLoadReady()
    {
        return false;
    }
    public static bool IsInterstitialLoadReady()
    {
        return false;
    }
    public static bool IsCubeAdLoadReady()
    {
        return false;
    }
    #endregion
    #region Reward
    /// <summary>
    /// The handler is stored before the null check, so it replaces any earlier handler even when no
    /// ad is shown.
    /// </summary>
    public static void ShowRewardAd(Action<bool> onAdRewarded)
    {
        OnAdRewarded = onAdRewarded;

        if (null != m_Ad)
        {
            m_Ad.ShowRewardAd();
        }
    }

    public static bool IsRewardAdLoadReady()
    {
        return false;
    }

    private void InterstitialClose(string str)
    {
        if (OnInterestitialClose != null)
        {
            OnInterestitialClose();
        }
    }

    /// <summary>
    /// The flag string is ignored, and any call reports a reward of true to the last handler passed
    /// to ShowRewardAd.
    /// </summary>
    private void RewardCallBack(string flag)
    {
        if (OnAdRewarded != null)
            OnAdRewarded(true);
    }

    #endregion

    private void InitCallBack(string str)
    {
        IsInitOk = true;
    }

    private void CallBack(string str)
    {
        Debug.LogWarning(str);
    }
}
