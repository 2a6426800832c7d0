/*
 * AdBase for this ad type whose public callbacks turn SDK notices into EventCenter events. The
 * init callback sets IsInitOk; interstitial close, reward close and reward complete each send one
 * event, and log text goes to Debug.LogWarning.
 */
using System.Collections.Generic;
using UnityEngine;
using EVVANOR;

public class TTAdsMgr : AdBase
{
    static TTAdsMgr Instance;
    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
        Instance = Register<TTAdsMgr>(adType, ref dic);
    }
    public override void Init()
    {
    }

    public override void RetryInitSdk()
    {
    }

    private void TTCallBack(string str)
    {
        LogCallBack(str);
    }
    public void InitCallBack(string str)
    {
        IsInitOk = true;
    }
    public void InterstitialClose(string str)
    {
        EventCenter.SendEvent(EventCenterName.InterstitialClose);
    }
    /// <summary>
    /// 激励广告播完了
    /// </summary>
    /// <param name="str"></param>
    public void RewardClose(string str)
    {
        EventCenter.SendEvent(EventCenterName.RewardClose);
    }
    /// <summary>
    /// Sends only RewardComplete; RewardClose comes from its own callback, so the two may arrive
    /// separately.
    /// </summary>
    public void RewardCallBack(string flag)
    {
        EventCenter.SendEvent(EventCenterName.RewardComplete);
    }

    public void LogCallBack(string str)
    {
        Debug.LogWarning(str);
    }
}
