using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 严格执行测试
/// </summary>
public class ExcuteRender : MonoBehaviour
{
    public DynamicInfinityListRenderer _List;

    void Start()
    {
        // The callbacks are empty, so the list only lays out ten sample ints.
        _List.InitRendererList((x, y) =>
        {

        }, x =>
        {

        });
        _List.SetDataProvider(new List<int>{ 1,2,3,4,5,6,7,8,9,10});
    }

    // Update is called once per frame
    void Update()
    {

    }
}
