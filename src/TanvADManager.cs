/*
 * Registers TanvADManager in the shared ad dictionary and loads its TanvADAsset through
 * AdBase.GetConfig.
 */
using EVVANOR;
using System.Collections.Generic;
using UnityEngine;

public class TanvADManager : AdBase
{
    static TanvADManager Instance;
    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
        Instance = Register<TanvADManager>(adType, ref dic);
    }
    public override void Init()
    {
    }
    public static TanvADAsset GetTanvADConfig()
    {
        string str;
        // GetConfig fills str with a message that is logged below, and config is returned as
        // received.
        TanvADAsset config = GetConfig<TanvADAsset>("TanvADAsset", out str);
        TanvADAsset ret = config;
        Debug.Log("==:" + str); 
        return ret;
    }

    public static void LoadRecommendAd()
    {
    }
    public override void Update()
    {
        // Update returns at once when no m_IAd is set.
        if (m_IAd == null)
        {
            return;
        }
    }
}
