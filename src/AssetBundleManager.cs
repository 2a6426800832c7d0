using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads asset bundles from StreamingAssets and hands out their assets. IsLoadAseetBundle stays true
/// while any bundle load is still running.
/// </summary>
public class AssetBundleManager : MonoSingleton<AssetBundleManager>
{
    private string _BundleRoot;
    private readonly Dictionary<string, AssetBundle> _Bundles = new Dictionary<string, AssetBundle>();
    private readonly Dictionary<string, AssetBundleCreateRequest> _Loading = new Dictionary<string, AssetBundleCreateRequest>();

    public bool IsLoadAseetBundle
    {
        get { return _Loading.Count > 0; }
    }

    public void Init()
    {
        _BundleRoot = Application.streamingAssetsPath;
    }

    /// <summary>
    /// Starts loading the bundle and returns its request. Null when the bundle is already loaded or
    /// does not exist, so a caller waiting on the request does not block.
    /// </summary>
    public AssetBundleCreateRequest LoadAssetBundleAsync(string bundleName)
    {
        if (_Bundles.ContainsKey(bundleName))
        {
            return null;
        }
        if (_Loading.TryGetValue(bundleName, out var loading))
        {
            return loading;
        }
        string path = Path.Combine(_BundleRoot ?? Application.streamingAssetsPath, bundleName);
        if (!Directory.Exists(path))
        {
            Debug.LogWarning("AssetBundle not found: " + bundleName);
            return null;
        }
        var request = AssetBundle.LoadFromFileAsync(path);
        _Loading.Add(bundleName, request);
        StartCoroutine(WaitBundleLoaded(bundleName, request));
        return request;
    }

    private IEnumerator WaitBundleLoaded(string bundleName, AssetBundleCreateRequest request)
    {
        // An asynchronous load finishes on a later frame at the earliest.
        do
        {
            yield return null;
        }
        while (!request.isDone);

        _Loading.Remove(bundleName);
        if (request.assetBundle != null)
        {
            _Bundles[bundleName] = request.assetBundle;
        }
    }

    private AssetBundle GetBundle(string bundleName)
    {
        if (_Bundles.TryGetValue(bundleName, out var bundle))
        {
            return bundle;
        }
        // A bundle still loading is taken from its request, which finishes the load at once.
        if (_Loading.TryGetValue(bundleName, out var request))
        {
            return request.assetBundle;
        }
        return null;
    }

    public T LoadAsset<T>(AssetBundleNames bundleName, string assetName) where T : Object
    {
        return LoadAsset<T>(bundleName.ToString(), assetName);
    }

    /// <summary>
    /// Null when the bundle is not loaded or holds no such asset.
    /// </summary>
    public T LoadAsset<T>(string bundleName, string assetName) where T : Object
    {
        var bundle = GetBundle(bundleName);
        if (bundle == null)
        {
            Debug.LogWarning(string.Format("AssetBundle {0} is not loaded, can not load {1}", bundleName, assetName));
            return null;
        }
        return bundle.LoadAsset<T>(assetName);
    }

    /// <summary>
    /// Waits for the bundle, loads the asset and passes it to the callback; nothing is passed when
    /// the asset is missing.
    /// </summary>
    public IEnumerator LoadAssetAsync<T>(AssetBundleNames bundleName, string assetName, LoadFinishCallBack callBack) where T : Object
    {
        string name = bundleName.ToString();
        while (_Loading.ContainsKey(name))
        {
            yield return null;
        }
        var bundle = GetBundle(name);
        if (bundle == null)
        {
            yield break;
        }
        var request = bundle.LoadAssetAsync<T>(assetName);
        while (!request.isDone)
        {
            yield return null;
        }
        if (request.asset != null && callBack != null)
        {
            callBack(request.asset);
        }
    }
}
