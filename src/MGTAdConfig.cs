/*
 * Inspector-editable ad settings; headers mark the app ID and app key as required, the second
 * interstitial ID as unused, and the last two fields as optional notes. MGTAD_Android.Init trims
 * and reads every field except InterteristalCodeID2, GameName and PackageName.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MGTAdAsset", menuName = "EVVANOR/CreatMGTAdAsset")]
public class MGTAdConfig : ScriptableObject
{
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
    [Header("*** 插页ID_2 (无用)***")]
    public string InterteristalCodeID2 = "";
    [Header("激励ID")]
    public string RewardVideoCodeID = "";
    [Header("全屏视频ID/插页视频")]
    public string FullScreenVideoCodeID = "";
    [Header("开屏ID")]
    public string SplashCodeID = "";


    [Header("可以不用填写,只是备忘")]
    public string GameName = "";
    [Header("可以不用填写,只是备忘")]
    public string PackageName = "";

}
