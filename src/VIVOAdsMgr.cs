/*
 * Registers VIVOAdsMgr in the shared ad dictionary under the given type, keeping the returned
 * instance.
 */
using EVVANOR;
using System.Collections.Generic;
using UnityEngine;

public class VIVOAdsMgr : AdBase
{
    static VIVOAdsMgr Instance;
    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
        Instance = Register<VIVOAdsMgr>(adType, ref dic);
    }
    public override void Init()
    {
    }
}
