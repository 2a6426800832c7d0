using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one instance of each pop-up and shows them one at a time: a pop-up asked for while another
/// is showing waits in a queue and opens when the one before it closes.
/// </summary>
public class PopWindowManager : MonoSingleton<PopWindowManager>
{
    /// <summary>
    /// One asked-for opening: the pop-up and what to run once it really opens.
    /// </summary>
    public class ProcessWindow
    {
        public PopWindowBase _Pop;
        public Action<PopWindowBase> _OnOpen;
    }

    private Dictionary<PopWindowName, PopWindowBase> m_PopWindowDic = new Dictionary<PopWindowName, PopWindowBase>();
    private Dictionary<string, GameObject> m_PopWindowPrefabDic = new Dictionary<string, GameObject>();

    private List<ProcessWindow> _WaitingWindows = new List<ProcessWindow>();
    private ProcessWindow _Handling;

    /// <summary>
    /// The opening being shown now, or null.
    /// </summary>
    public static ProcessWindow _HandlingProcessWindow
    {
        get { return Instance._Handling; }
    }

    /// <summary>
    /// True while a pop-up shows or waits to show.
    /// </summary>
    public bool _HasPopOpenning
    {
        get { return _Handling != null || _WaitingWindows.Count > 0; }
    }

    /// <summary>
    /// Every PopWindowName value starts a prefab preload. Each enum name must match a prefab name in
    /// the prefabs bundle.
    /// </summary>
    public void Init()
    {
        LoadFinishCallBack callback = new LoadFinishCallBack((asset) =>
        {
            lock (m_PopWindowPrefabDic)
            {
                // OpenWindow may have loaded the prefab synchronously before this callback.
                if (m_PopWindowPrefabDic.ContainsKey(asset.name))
                {
                    return;
                }
                m_PopWindowPrefabDic.Add(asset.name, (object)asset as GameObject);
            }
        });

        var preloadWindowNames = Enum.GetNames(typeof(PopWindowName));
        for (int i = 0; i < preloadWindowNames.Length; i++)
        {
            StartCoroutine(MonoSingleton<AssetBundleManager>.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, preloadWindowNames[i], callback));
        }
        UpdateMask();
    }

    /// <summary>
    /// Returns the pop-up at once, so the caller can fill it in; it opens now if no other pop-up
    /// shows, else when its turn comes, and then onOpen runs. A pop-up that cannot open is not
    /// queued. Asked for again while it shows or waits: with an onOpen it shows again after, once
    /// for each; without one the request is already met.
    /// </summary>
    public T OpenWindow<T>(PopWindowName Name, Action<PopWindowBase> onOpen = null) where T : PopWindowBase
    {
        PopWindowBase win = GetOrCreate(Name);
        bool isAsked = (_Handling != null && _Handling._Pop == win) || _WaitingWindows.Exists(x => x._Pop == win);
        if (win.CanOpen() && (onOpen != null || !isAsked))
        {
            _WaitingWindows.Add(new ProcessWindow { _Pop = win, _OnOpen = onOpen });
            HandleNext();
        }
        return (T)win;
    }

    public void CloseWindow(PopWindowName Name)
    {
        PopWindowBase win;
        if (!m_PopWindowDic.TryGetValue(Name, out win))
        {
            Debug.LogWarning("不存在可关闭窗口：" + Name.ToString());
            return;
        }
        win.Close();
    }

    /// <summary>
    /// Returns null for a pop-up that has never been asked for.
    /// </summary>
    public T GetWindow<T>(PopWindowName Name) where T : PopWindowBase
    {
        PopWindowBase win;
        if (!m_PopWindowDic.TryGetValue(Name, out win))
        {
            Debug.LogWarning("不存在已打开窗口：" + Name.ToString());
            return default(T);
        }
        return (T)win;
    }

    /// <summary>
    /// Called by every pop-up as it closes: if it was the one showing, the next one opens; else
    /// closing it takes it out of the queue.
    /// </summary>
    public void OnWindowClosed(PopWindowBase win)
    {
        if (_Handling != null && _Handling._Pop == win)
        {
            _Handling = null;
            HandleNext();
        }
        else
        {
            _WaitingWindows.RemoveAll(x => x._Pop == win);
        }
        UpdateMask();
    }

    private void HandleNext()
    {
        if (_Handling != null || _WaitingWindows.Count == 0)
        {
            return;
        }
        var process = _WaitingWindows[0];
        _WaitingWindows.RemoveAt(0);
        _Handling = process;
        UpdateMask();
        process._Pop.Open();
        if (null != process._OnOpen)
        {
            process._OnOpen(process._Pop);
        }
    }

    private PopWindowBase GetOrCreate(PopWindowName Name)
    {
        PopWindowBase win;
        if (m_PopWindowDic.TryGetValue(Name, out win))
        {
            return win;
        }
        GameObject Obj;
        lock (m_PopWindowPrefabDic)
        {
            // If the preload has not finished, the prefab is loaded synchronously.
            if (!m_PopWindowPrefabDic.TryGetValue(Name.ToString(), out Obj))
            {
                Obj = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                m_PopWindowPrefabDic.Add(Name.ToString(), Obj);
            }
        }
        GameObject window = GameObject.Instantiate(Obj);
        win = window.GetComponent<PopWindowBase>();
        win.transform.SetParent(UIRoot.Instance.m_PopWindowPanels[win.m_Depth], false);
        // Hidden until its turn comes.
        window.SetActive(false);
        m_PopWindowDic.Add(Name, win);
        win.Init(Name);
        return win;
    }

    /// <summary>
    /// The pop-up mask covers the screen while a pop-up shows.
    /// </summary>
    private void UpdateMask()
    {
        if (null != UIRoot.Instance && null != UIRoot.Instance.m_popMask)
        {
            UIRoot.Instance.m_popMask.gameObject.SetActive(_Handling != null);
        }
    }
}
