/*
 * Declares event data for a finished ad (click, full view, watch time) and VungleAdMgr, an AdBase
 * registered through Create into the shared ad dictionary. Both readiness checks shown return
 * false, and ShowRewardAd only keeps the callback it is given.
 */
using EVVANOR;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs
{
    public bool WasCallToActionClicked { get; set; }
    public bool IsCompletedView { get; set; }
    public double TimeWatched { get; set; }
}

public class VungleAdMgr : AdBase
{
    public static VungleAdMgr Instance;
    /// <summary>
    /// Static, so each ShowRewardAd call replaces the previous callback.
    /// </summary>
    public static Action<bool> OnAdRewarded;
    private bool isRewardAdOk;
    private bool isLoading;

    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
        // Register adds this type to dic under adType, and its return is kept as Instance.
        Instance = Register<VungleAdMgr>(adType, ref dic);
    }
    public override void Init()
    {
        isRewardAdOk = false;
        isLoading = false;
    }

    private void initializeEventHandlers()
    {
    }

    private void loadAdReward()
    {
    }

    public static bool IsRewardAdOk()
    {
        return false;
    }

    public static bool IsInterAdOk()
    {
        return false;
    }

    public static void ShowRewardAd(Action<bool> onAdRewarded)
    {
        OnAdRewarded = onAdRewarded;
    }

    public static void ShowIntertertalAd()
    {
    }

    private void OnApplicationPause(bool pauseStatus)
    {
    }
}
