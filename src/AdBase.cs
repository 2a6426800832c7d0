using System;
using System.Collections.Generic;
using AdNetwork;
using EVVANOR;
using UnityEngine;

/// <summary>
/// One ad network behind AdManager. Its Create registers it under its ADTYPE; what its SDK reports comes back as
/// EventCenter events (a rewarded video: RewardComplete when watched to the end, then RewardClose).
/// </summary>
public abstract class AdBase : MonoBehaviour
{
    public ADTYPE _AdType;
    public bool IsInitOk;
    /// <summary>
    /// The native bridge of the network, where one is set.
    /// </summary>
    protected IAdInterface m_IAd;

    /// <summary>
    /// Adds the network T on its own object and registers it in dic under adType.
    /// </summary>
    protected static T Register<T>(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic) where T : AdBase
    {
        var obj = new GameObject(typeof(T).Name);
        DontDestroyOnLoad(obj);
        T ad = obj.AddComponent<T>();
        ad._AdType = adType;
        dic[adType] = ad;
        return ad;
    }

    /// <summary>
    /// The network's settings asset of that name; msg tells whether it was found.
    /// </summary>
    public static T GetConfig<T>(string name, out string msg) where T : ScriptableObject
    {
        T config = Resources.Load<T>(name);
        msg = config != null ? name + " loaded" : name + " not found";
        return config;
    }

    public virtual void Init()
    {
    }

    public virtual void RetryInitSdk()
    {
    }

    public virtual void Update()
    {
    }

    string Placement(string kind)
    {
        return _AdType + "." + kind;
    }

    public bool IsRewardAdReady()
    {
        return AdSdk.IsReady(Placement("Reward"));
    }

    public void ShowRewardAd()
    {
        AdSdk.Show(Placement("Reward"), watched =>
        {
            if (watched)
            {
                EventCenter.SendEvent(EventCenterName.RewardComplete);
            }
            EventCenter.SendEvent(EventCenterName.RewardClose);
        });
    }

    public bool IsBannerReady()
    {
        return AdSdk.IsReady(Placement("Banner"));
    }

    public void ShowBannerAd()
    {
        AdSdk.Show(Placement("Banner"), null);
    }

    public void HideBannerAd()
    {
        AdSdk.Hide(Placement("Banner"));
    }

    public bool IsExpressFeedReady()
    {
        return AdSdk.IsReady(Placement("Feed"));
    }

    public void ShowExpressFeedAd()
    {
        AdSdk.Show(Placement("Feed"), null);
    }

    public void HideExpressFeedAd()
    {
        AdSdk.Hide(Placement("Feed"));
    }
}
