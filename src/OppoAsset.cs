/*
 * Editor-created asset holding this channel's app and ad IDs as strings, each empty by default.
 */
using EVVANOR;
using UnityEngine;

[CreateAssetMenu(fileName = "OppoAsset", menuName = "EVVANOR/CreatOppoAsset")]
public class OppoAsset : ScriptableObject
{
    [Header("联运AppID")]
    public string AppSecret = "";

    [Header("广告AppID")]
    public string AdAppId = "";

    [Header("横幅bannerID")]
    public string BannerCodeID = "";

    /// <summary>
    /// Two interstitial IDs are kept, numbered 1 and 2 in their headers.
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
