/*
 * Registers UnityAdMgr in the shared ad dictionary under the given type and keeps the returned
 * instance; InnovateAD_Open is defined for this file only.
 */
#define InnovateAD_Open
using System.Collections.Generic;
using UnityEngine;
using EVVANOR;

public class UnityAdMgr : AdBase
{
    static UnityAdMgr Instance;
    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
        Instance = Register<UnityAdMgr>(adType, ref dic);
    }
    public override void Init()
    {
    }
}
