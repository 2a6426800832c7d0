using UnityEngine;

/// <summary>
/// One item renderer of a DynamicInfinityListRenderer. The list reuses it for whichever data entry
/// comes into view and calls OnRenderer each time it is given one.
/// </summary>
public class DynamicInfinityItem : MonoBehaviour
{
    public delegate void OnSelect(DynamicInfinityItem item, params object[] args);

    public delegate void OnUpdate(DynamicInfinityItem item);

    /// <summary>
    /// Set by the list; items call it when the player picks them.
    /// </summary>
    public OnSelect OnSelectHandler;

    /// <summary>
    /// Set by the list; runs after each render.
    /// </summary>
    public OnUpdate OnUpdateHandler;

    /// <summary>
    /// Index of the bound entry in the list's data, -1 when none.
    /// </summary>
    public int mIndex { get; private set; } = -1;

    protected object mData;

    public void SetData(int index, object data)
    {
        mIndex = index;
        mData = data;
        OnRenderer();
        if (OnUpdateHandler != null)
        {
            OnUpdateHandler(this);
        }
    }

    public object GetData()
    {
        return mData;
    }

    public T GetData<T>()
    {
        return (T)mData;
    }

    protected virtual void OnRenderer()
    {
    }
}
