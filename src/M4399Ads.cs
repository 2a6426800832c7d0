/*
 * Registers M4399Ads in the shared ad dictionary under the given type and keeps the returned
 * instance.
 */
using EVVANOR;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class M4399Ads : AdBase
{
    static M4399Ads Instance;
    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
        Instance = Register<M4399Ads>(adType, ref dic);
    }
    public override void Init()
    {
    }
}
