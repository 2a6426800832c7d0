/*
 * Editor-created asset holding this channel's ad IDs and app name as strings, each empty by
 * default.
 */
using EVVANOR;
using UnityEngine;

[CreateAssetMenu(fileName = "TTAdAsset", menuName = "EVVANOR/CreatTTAdAsset")]
public class TTAdAsset : ScriptableObject
{
    /// <summary>
    /// AdAppId is marked required; per the next header, AppName becomes required whenever an ad ID
    /// is set.
    /// </summary>
    [Header("广告AppID *必填")]
    public string AdAppId = "";
    [Header("***游戏名称 如果有广告ID此为必填参数**")]
    public string AppName = "";
    [Header("横幅bannerID")]
    public string BannerCodeID = "";

    [Header("方形广告ID")]
    public string CubeCodeID = "";

    [Header("插页ID_1")]
    public string InterteristalCodeID = "";

    [Header("激励ID")]
    public string RewardVideoCodeID = "";

    [Header("全屏视频ID")]
    public string FullScreenVideoCodeID = "";

    [Header("开屏ID")]
    public string SplashCodeID = "";

    [Header("信息流ID")]
    public string FeedCodeID = "";


    /// <summary>
    /// GameName and PackageName are memo fields that may be left blank.
    /// </summary>
    [Header("可以不用填写,只是备忘")]
    public string GameName = "";

    [Header("可以不用填写,只是备忘")]
    public string PackageName = "";
}
