using EVVANOR;
using UnityEngine;

/// <summary>
/// Asset made in the editor (EVVANOR/CreatM4399Asset) that holds this channel's ad IDs. Every field
/// defaults to an empty string.
/// </summary>
[CreateAssetMenu(fileName = "M4399Asset", menuName = "EVVANOR/CreatM4399Asset")]
public class M4399Asset : ScriptableObject
{
    [Header("广告AppID")]
    public string AdAppId = "";

    [Header("横幅bannerID")]
    public string BannerCodeID = "";

    [Header("方形bannerID")]
    public string CubeCodeID = "";

    /// <summary>
    /// The field names are serialized keys, so renaming one loses values already saved in assets.
    /// </summary>
    [Header("插页ID_1")]
    public string InterteristalCodeID = "";

    [Header("插页ID_2")]
    public string InterteristalCodeID2 = "";

    [Header("激励ID")]
    public string RewardVideoCodeID = "";

    [Header("开屏ID")]
    public string SplashCodeID = "";

    [Header("全屏视频ID")]
    public string FullScreenVideoCodeID = "";
}
