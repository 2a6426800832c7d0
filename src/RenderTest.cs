using UnityEngine;

/// <summary>
/// Test list item. It adds no behaviour beyond DynamicInfinityItem.
/// </summary>
public class RenderTest : DynamicInfinityItem
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
