/*
 * A list item type that adds nothing to DynamicInfinityItem beyond an empty constructor.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicCollectionRender : DynamicInfinityItem
{


    public DynamicCollectionRender()
    {
    }
}
