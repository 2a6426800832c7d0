using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A recycling list: this object's rect is the visible window and m_Content scrolls under it. Only
/// as many item renderers exist as fit the window plus one; as the content moves they are laid out
/// again and re-bound to the entries that come into view.
/// </summary>
public class DynamicInfinityListRenderer : MonoBehaviour
{
    /// <summary>
    /// Template of the item renderer; it carries a DynamicInfinityItem.
    /// </summary>
    public GameObject m_RenderGO;

    /// <summary>
    /// Parent of the items, moved to scroll.
    /// </summary>
    public RectTransform m_Content;

    /// <summary>
    /// Size of one entry, spacing included.
    /// </summary>
    public Vector2 m_CellSize = new Vector2(100, 100);

    /// <summary>
    /// Entries run left to right when true, top to bottom when false.
    /// </summary>
    public bool m_IsHorizontal;

    private IList m_DataProvider;
    private List<DynamicInfinityItem> m_Items = new List<DynamicInfinityItem>();
    private DynamicInfinityItem.OnSelect m_OnSelect;
    private DynamicInfinityItem.OnUpdate m_OnUpdate;
    private int m_FirstIndex = -1;
    private Tweener m_LocateTween;

    public void InitRendererList(DynamicInfinityItem.OnSelect onSelect, DynamicInfinityItem.OnUpdate onUpdate)
    {
        m_OnSelect = onSelect;
        m_OnUpdate = onUpdate;
        foreach (var item in m_Items)
        {
            item.OnSelectHandler = m_OnSelect;
            item.OnUpdateHandler = m_OnUpdate;
        }
    }

    /// <summary>
    /// Shows new data; every visible item is rendered again.
    /// </summary>
    public void SetDataProvider(IList data)
    {
        m_DataProvider = data;
        Refresh(true);
    }

    /// <summary>
    /// Scrolls so the entry at index starts the window, over duration seconds (0 = at once).
    /// </summary>
    public void LocateRenderItemAtIndex(int index, float duration)
    {
        Vector2 target = m_IsHorizontal
            ? new Vector2(-index * m_CellSize.x, m_Content.anchoredPosition.y)
            : new Vector2(m_Content.anchoredPosition.x, index * m_CellSize.y);
        if (m_LocateTween != null)
        {
            m_LocateTween.Kill();
            m_LocateTween = null;
        }
        if (duration <= 0)
        {
            m_Content.anchoredPosition = target;
            Refresh(false);
            return;
        }
        m_LocateTween = m_Content.DOAnchorPos(target, duration).OnComplete(() => m_LocateTween = null);
    }

    void Awake()
    {
        // The template only gets cloned.
        m_RenderGO.SetActive(false);
    }

    void Update()
    {
        Refresh(false);
    }

    /// <summary>
    /// Lays the items out over the entries in view; an item is rendered when its entry changes, or
    /// always when forced.
    /// </summary>
    void Refresh(bool force)
    {
        if (m_DataProvider == null)
        {
            return;
        }
        var viewRect = ((RectTransform)transform).rect;
        float step = m_IsHorizontal ? m_CellSize.x : m_CellSize.y;
        float offset = m_IsHorizontal ? -m_Content.anchoredPosition.x : m_Content.anchoredPosition.y;
        int first = Mathf.Max(0, Mathf.FloorToInt(offset / step));
        int count = Mathf.CeilToInt((m_IsHorizontal ? viewRect.width : viewRect.height) / step) + 1;
        if (!force && first == m_FirstIndex)
        {
            return;
        }
        m_FirstIndex = first;

        while (m_Items.Count < count)
        {
            var go = Instantiate(m_RenderGO);
            go.transform.SetParent(m_Content, false);
            var item = go.GetComponent<DynamicInfinityItem>();
            if (item == null)
            {
                item = go.AddComponent<DynamicInfinityItem>();
            }
            item.OnSelectHandler = m_OnSelect;
            item.OnUpdateHandler = m_OnUpdate;
            m_Items.Add(item);
        }

        // Last to first, so the entry at the window's start is the one rendered last.
        for (int i = m_Items.Count - 1; i >= 0; i--)
        {
            var item = m_Items[i];
            int index = first + i;
            if (i >= count || index >= m_DataProvider.Count)
            {
                item.gameObject.SetActive(false);
                continue;
            }
            var rt = (RectTransform)item.transform;
            rt.anchoredPosition = m_IsHorizontal ? new Vector2(index * step, 0) : new Vector2(0, -index * step);
            item.gameObject.SetActive(true);
            if (force || item.mIndex != index)
            {
                item.SetData(index, m_DataProvider[index]);
            }
        }
    }
}
