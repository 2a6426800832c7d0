/*
 * A popup binds a DynamicInfinityListRenderer with empty item callbacks once at Init, then gives
 * it a fixed list of five integers on each Open.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pop_ItemsCollection : PopWindowBase
{
    public DynamicInfinityListRenderer _DynamicList;


    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
        _DynamicList.InitRendererList((DynamicInfinityItem a, object[] b) =>
        {
        }, (DynamicInfinityItem a) =>
        {
        });
    }


    public override void Open()
    {
        base.Open();
        List<int> data = new List<int> { 1, 2, 3, 4, 5 };
        _DynamicList.SetDataProvider(data);
    }
}
