/*
 * Registers MintegralAdMgr in the shared ad dictionary under the given type and keeps the returned
 * instance as Instance.
 */
using EVVANOR;
using System.Collections.Generic;
using UnityEngine;

public class MintegralAdMgr : AdBase
{
    static MintegralAdMgr Instance;
    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
        Instance = Register<MintegralAdMgr>(adType, ref dic);
    }
    public override void Init()
    {
    }
}
