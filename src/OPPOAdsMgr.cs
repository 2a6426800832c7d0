/*
 * AdBase for this ad type whose callbacks turn SDK notices into EventCenter events and mark
 * initialization as done.
 */
using UnityEngine;
using EVVANOR;
using System.Collections.Generic;

public class OPPOAdsMgr : AdBase
{
    static OPPOAdsMgr Instance;
    private static AndroidJavaClass androidCall;
    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
    }

    public override void Init()
    {
    }

    public override void RetryInitSdk()
    {
    }

    private void InterstitialClose(string str)
    {
        EventCenter.SendEvent(EventCenterName.InterstitialClose);
    }
    /// <summary>
    /// Sends RewardComplete and then RewardClose, so listeners see the reward before the close;
    /// flag is not read.
    /// </summary>
    private void RewardCallBack(string flag)
    {
        EventCenter.SendEvent(EventCenterName.RewardComplete);
        EventCenter.SendEvent(EventCenterName.RewardClose);
    }
    private void InitCallBack(string str)
    {
        // IsInitOk is inherited from AdBase.
        IsInitOk = true;
    }
}
