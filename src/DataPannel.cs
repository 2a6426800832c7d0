/*
 * Generic base for HUD data panels that gives each concrete panel type its own static Instance,
 * pointing at whichever copy was enabled last. It also provides a float-to-top helper and a
 * scrolling number update. Because the generic class is closed over each subclass, every subclass
 * gets a separate static slot.
 */
using UnityEngine;
using UnityEngine.UI;
using Utility;

/// <summary>
///     数据显示面板基类
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class DataPannel<T> : GameBase where T : DataPannel<T>
{
    [SerializeField] private UILayerFloat _FloatPannelTool;

    private static T _Instance;

    public static T Instance
    {
        get
        {
            // Falls back to a scene search when no enabled copy has registered yet, and this can
            // still be null.
            if (null == _Instance) _Instance = FindObjectOfType<T>();

            return _Instance;
        }
        private set => _Instance = value;
    }

    protected virtual GameObject _RenderNode => gameObject;

    protected virtual void OnValidate()
    {
        if (null == _FloatPannelTool)
        {
            _FloatPannelTool = gameObject.GetComponentInChildren<UILayerFloat>();
            if (null == _FloatPannelTool) _FloatPannelTool = gameObject.AddComponent<UILayerFloat>();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Instance = (T) this;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Clears the slot only when this copy owns it, so disabling an older copy doesn't drop a
        // newer one.
        if (Instance == this) Instance = null;
    }

    public static void FloatStarPannel(bool floatTop)
    {
        // Does nothing when no panel of this type exists or it has no float tool.
        if (null == Instance || null == Instance._FloatPannelTool) return;

        Instance._FloatPannelTool.FloatToTop(floatTop);
    }

    protected void UpdateNumber(Text text, string newValue)
    {
        var curValue = text.text;
        // Scrolls from whatever the label currently shows to the new value.
        UIEffectsUtility.ScrollNumber(text, curValue, newValue);
    }
}
