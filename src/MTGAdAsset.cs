/*
 * Editor-created asset holding one channel's ad settings as strings, all of them empty by default.
 */
using EVVANOR;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenuAttribute(fileName = "MTGAdAsset", menuName = "EVVANOR/CreatMTGAdAsset")]
public class MTGAdAsset : ScriptableObject
{
    /// <summary>
    /// The header marks AdAppId and AppKey as required.
    /// </summary>
    [Header("广告AppID *必填")]
    public string AdAppId = "";

    [Header("广告AppKey *必填")]
    public string AppKey = "";

    [Header("横幅bannerID")]
    public string BannerCodeID = "";

    [Header("方形广告ID")]
    public string CubeCodeID = "";

    [Header("插页ID_1")]
    public string InterteristalCodeID = "";

    [Header("激励ID")]
    public string RewardVideoCodeID = "";

    [Header("全屏视频ID/插页视频")]
    public string FullScreenVideoCodeID = "";

    [Header("开屏ID")]
    public string SplashCodeID = "";

    /// <summary>
    /// GameName and PackageName are memo fields; their headers say they may be left blank.
    /// </summary>
    [Header("可以不用填写,只是备忘")]
    public string GameName = "";

    [Header("可以不用填写,只是备忘")]
    public string PackageName = "";

  
}
