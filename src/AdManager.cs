using System;
using System.Collections.Generic;
using EVVANOR;

/// <summary>
/// The ad networks of the game, by ADTYPE. Each ad shows on the first network that has one ready.
/// </summary>
public static class AdManager
{
    /// <summary>
    /// Called after each rewarded video closes, watched or not.
    /// </summary>
    public static Action OnRewardClose;

    static Dictionary<ADTYPE, AdBase> _Ads = new Dictionary<ADTYPE, AdBase>();
    static Action<bool> _OnRewardEnd;
    static bool _Rewarded;

    static AdManager()
    {
        EventCenter.AddListener(EventCenterName.RewardComplete, () => _Rewarded = true);
        EventCenter.AddListener(EventCenterName.RewardClose, OnRewardClosed);
    }

    /// <summary>
    /// Each network registers itself in Create.
    /// </summary>
    public static void Init()
    {
        TTAdsMgr.Create(ADTYPE.A_TTAd, ref _Ads);
        VIVOAdsMgr.Create(ADTYPE.A_VIVO, ref _Ads);
        M4399Ads.Create(ADTYPE.A_M4399, ref _Ads);
        UnityAdMgr.Create(ADTYPE.A_UnityAd, ref _Ads);
        VungleAdMgr.Create(ADTYPE.A_VungleAd, ref _Ads);
        MintegralAdMgr.Create(ADTYPE.A_MTGAD, ref _Ads);
        TanvADManager.Create(ADTYPE.A_TanvAD, ref _Ads);
        foreach (var ad in _Ads.Values)
        {
            ad.Init();
        }
    }

    public static bool IsRewardAdReady()
    {
        foreach (var ad in _Ads.Values)
        {
            if (ad.IsRewardAdReady())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// onEnd gets whether the video was watched to the end, when it closes.
    /// </summary>
    public static void ShowRewardAd(Action<bool> onEnd)
    {
        foreach (var ad in _Ads.Values)
        {
            if (ad.IsRewardAdReady())
            {
                _OnRewardEnd = onEnd;
                _Rewarded = false;
                ad.ShowRewardAd();
                return;
            }
        }
    }

    static void OnRewardClosed()
    {
        var onEnd = _OnRewardEnd;
        _OnRewardEnd = null;
        onEnd?.Invoke(_Rewarded);
        _Rewarded = false;
        OnRewardClose?.Invoke();
    }

    public static void ShowBannerAd()
    {
        foreach (var ad in _Ads.Values)
        {
            if (ad.IsBannerReady())
            {
                ad.ShowBannerAd();
                return;
            }
        }
    }

    /// <summary>
    /// Hides on every network, as the one shown is not recorded.
    /// </summary>
    public static void HideBannerAd()
    {
        foreach (var ad in _Ads.Values)
        {
            ad.HideBannerAd();
        }
    }

    public static void ShowExpressFeedAd()
    {
        foreach (var ad in _Ads.Values)
        {
            if (ad.IsExpressFeedReady())
            {
                ad.ShowExpressFeedAd();
                return;
            }
        }
    }

    public static void HideExpressFeedAd()
    {
        foreach (var ad in _Ads.Values)
        {
            ad.HideExpressFeedAd();
        }
    }
}
