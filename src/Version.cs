/*
 * Shared version-code asset, loaded lazily from Resources under the name Version.
 */
using UnityEngine;

/// <summary>
/// 统一版本号数据
/// </summary>
[CreateAssetMenu]
public class Version : ScriptableObject
{
    public string versionCode;

    static Version _Instance;
    public static Version Instance
    {
        get
        {
            if (null == _Instance)
            {
                //调用load方法
                _Instance = Resources.Load<Version>("Version");
                // On failure the error is logged and null is returned, and the load is tried again
                // on the next access.
                if(null == _Instance)
                {
                    Debug.LogError("Can not ready version");
                }
            }

            return _Instance;
        }
    }
}
