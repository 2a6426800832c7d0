using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Caches one instance of each full-screen window, created on the first open and reused after.
/// </summary>
public class WindowManager : MonoSingleton<WindowManager>
{
    private Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();
    private Dictionary<string, GameObject> m_WindowPrefabDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Every WindowName value starts a prefab preload. Each enum name must match a prefab name in
    /// the prefabs bundle.
    /// </summary>
    public void Init()
    {
        LoadFinishCallBack callback = new LoadFinishCallBack((asset) =>
        {
            lock (m_WindowPrefabDic)
            {
                // OpenWindow may have loaded the prefab synchronously before this callback.
                if (m_WindowPrefabDic.ContainsKey(asset.name))
                {
                    return;
                }
                m_WindowPrefabDic.Add(asset.name, (object)asset as GameObject);
            }
        });

        var preloadWindowNames = Enum.GetNames(typeof(WindowName));
        for (int i = 0; i < preloadWindowNames.Length; i++)
        {
            StartCoroutine(MonoSingleton<AssetBundleManager>.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, preloadWindowNames[i], callback));
        }
    }

    public T OpenWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase win;
        if (!m_WindowDic.TryGetValue(Name, out win))
        {
            GameObject Obj;
            lock (m_WindowPrefabDic)
            {
                // If the preload has not finished, the prefab is loaded synchronously.
                if (!m_WindowPrefabDic.TryGetValue(Name.ToString(), out Obj))
                {
                    Obj = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    m_WindowPrefabDic.Add(Name.ToString(), Obj);
                }
            }

            GameObject window = GameObject.Instantiate(Obj);
            win = window.GetComponent<WindowBase>();
            win.transform.SetParent(UIRoot.Instance.m_WindowPanels[win.m_Depth], false);

            m_WindowDic.Add(Name, win);
            win.Init(Name);
        }
        win.Open();
        return (T)win;
    }

    public void CloseWindow(WindowName Name)
    {
        WindowBase win;
        if (!m_WindowDic.TryGetValue(Name, out win))
        {
            Debug.LogWarning("不存在可关闭窗口：" + Name.ToString());
            return;
        }
        win.Close();
    }

    /// <summary>
    /// Closes every open window.
    /// </summary>
    public void CloseWindow()
    {
        // A copy, because closing one window may open another.
        foreach (var win in new List<WindowBase>(m_WindowDic.Values))
        {
            if (win.IsOpen)
            {
                win.Close();
            }
        }
    }

    /// <summary>
    /// Returns null for a window that has never been opened.
    /// </summary>
    public T GetWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase win;
        if (!m_WindowDic.TryGetValue(Name, out win))
        {
            Debug.LogWarning("不存在已打开窗口：" + Name.ToString());
            return default(T);
        }
        return (T)win;
    }
}
