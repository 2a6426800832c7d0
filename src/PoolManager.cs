using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses often made objects: UnSpawn parks an object inactive under the pool, Spawn hands a parked
/// one out again or makes a new one from its prefab.
/// </summary>
public class PoolManager
{
    public static PoolManager Instace { get; } = new PoolManager();

    private Transform _Root;
    private readonly Dictionary<PoolLoadType, Stack<GameObject>> _Pools = new Dictionary<PoolLoadType, Stack<GameObject>>();

    public void Init()
    {
        var root = new GameObject("PoolManager");
        Object.DontDestroyOnLoad(root);
        _Root = root.transform;
    }

    public GameObject Spawn(PoolLoadType type)
    {
        if (_Pools.TryGetValue(type, out var pool))
        {
            while (pool.Count > 0)
            {
                var parked = pool.Pop();
                // A parked object may have been destroyed with a parent it was moved to.
                if (parked != null)
                {
                    return parked;
                }
            }
        }
        var prefab = MonoSingleton<AssetBundleManager>.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, type.ToString());
        if (prefab == null)
        {
            return null;
        }
        var go = Object.Instantiate(prefab, _Root);
        go.name = type.ToString();
        return go;
    }

    public void UnSpawn(PoolLoadType type, GameObject go)
    {
        if (go == null)
        {
            return;
        }
        go.SetActive(false);
        go.transform.SetParent(_Root, false);
        if (!_Pools.TryGetValue(type, out var pool))
        {
            pool = new Stack<GameObject>();
            _Pools.Add(type, pool);
        }
        pool.Push(go);
    }
}
