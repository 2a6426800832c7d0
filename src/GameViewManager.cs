/*
 * Caches game-view prefabs and their live instances, keyed by GameViewName. Init starts an async
 * load from the prefabs bundle for every enum name and stores each loaded prefab by asset name
 * unless one is already there. OpenWindow reuses an existing instance when it can. Otherwise it
 * takes the prefab from the cache, loading it synchronously if the async load has not finished,
 * instantiates it under the panel for its depth, registers it and initializes it once. It opens
 * the window on every call. CloseWindow, CloseAll and GetWindow only work on instances that
 * OpenWindow has already created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class GameViewManager : MonoSingleton<GameViewManager>
{

    /// <summary>
    /// Instances are added once per name and never removed, so closing a window keeps it for reuse.
    /// </summary>
    private Dictionary<GameViewName, GameViewBase> m_GameViewDic = new Dictionary<GameViewName, GameViewBase>();
    /// <summary>
    /// Keyed by asset-name string. Both the async load callback and OpenWindow write to it, which
    /// is why both take the lock.
    /// </summary>
    private Dictionary<string, GameObject> m_GameViewPrefabDic = new Dictionary<string, GameObject>();

    public void Init()
    {
        //窗口预加载
        //预加载逻辑
        LoadFinishCallBack callback = new LoadFinishCallBack((asset) =>
        {
            lock (m_GameViewPrefabDic)
            {
                // Skips a prefab that OpenWindow has already loaded synchronously, since
                // Dictionary.Add would throw on the duplicate key.
                if (m_GameViewPrefabDic.ContainsKey(asset.name))
                {
                    return;
                }
                GameObject obj = (object)asset as GameObject;
                m_GameViewPrefabDic.Add(asset.name, obj);
            }
        });


        var preloadWindowNames = Enum.GetNames(typeof(GameViewName));

        for (int i = 0; i < preloadWindowNames.Length; i++)
        {
            StartCoroutine(MonoSingleton<AssetBundleManager>.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, preloadWindowNames[i], callback));
        }
    }

    /// <summary>
    /// 打开某界面
    /// </summary>
    /// <param name="Name"></param>
    public T OpenWindow<T>(GameViewName Name) where T : GameViewBase
    {
        GameViewBase win;
        if (!m_GameViewDic.TryGetValue(Name, out win))
        {
            //window create and add
            GameObject Obj;
            lock (m_GameViewPrefabDic)//简易的多线程同步锁
            {
                if (!m_GameViewPrefabDic.TryGetValue(Name.ToString(), out Obj))
                {
                    Obj = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    // Storing the prefab here makes any later async callback for the same name hit
                    // the ContainsKey check and return.
                    m_GameViewPrefabDic.Add(Name.ToString(), Obj);
                }
            }

            GameObject window = GameObject.Instantiate(Obj);
            win = window.GetComponent<GameViewBase>();
            win.transform.SetParent(UIRoot.Instance.m_GameViewPanels[(int)win.m_Depth], false);

            m_GameViewDic.Add(Name, win);
            //window init
            win.Init(Name);
        }
        // Runs for newly created and cached windows alike, while Init runs only on creation.
        win.Open();
        // The cast throws InvalidCastException if the window's component is not a T.
        return (T)win;
    }

    public void CloseWindow(GameViewName Name)
    {
        GameViewBase win;
        if (!m_GameViewDic.TryGetValue(Name, out win))
        {
            Debug.LogWarning("不存在可关闭窗口：" + Name.ToString());
            return;
        }
        win.Close();
    }

    public void CloseAll()
    {
        foreach (var kv in m_GameViewDic)
        {
            GameViewBase win = kv.Value;
            if (win.IsOpen)
            {
                win.Close();
            }
        }
    }

    public T GetWindow<T>(GameViewName Name) where T : GameViewBase
    {
        GameViewBase win;
        // Returns the cached instance whether it is open or closed. It returns null only when the
        // window was never created.
        if (!m_GameViewDic.TryGetValue(Name, out win))
        {
            Debug.LogWarning("不存在已打开窗口：" + Name.ToString());
            return default(T);
        }
        return (T)win;
    }



}
