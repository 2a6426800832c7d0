/*
 * Inspector-editable ad settings: an app ID marked required, IDs for splash, banner, square,
 * native express, interstitial and rewarded ads, then attribution settings per platform.
 * GDT_AD_Android.Init reads the app ID and those six ad IDs; the last two fields are optional
 * notes.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GDTAdAsset", menuName = "EVVANOR/CreatGDTAdAsset")]
public class GDTAdConfig : ScriptableObject
{
    [Header("广告AppID *必填")]
    public string AdAppId = "";
    [Header("开屏ID")]
    public string SplashCodeID = "";
    [Header("横幅bannerID")]
    public string BannerCodeID = "";
    [Header("方形广告ID")]
    public string CubeCodeID = "";
    [Header("原生模板广告")]
    public string NativeExpressID = "";
    [Header("插页ID")]
    public string InterteristalCodeID = "";
    [Header("激励ID")]
    public string RewardVideoCodeID = "";


    /// <summary>
    /// Each platform has its own action data source ID, access key and channel name; channel names
    /// default to AppAndroid and AppIOS.
    /// </summary>
    [Header("--------------归因android---行为数据源ID-------------------")]
    public string Action_AppId_android = "";
    [Header("接入密钥")]
    public string Action_SecretKey_android = "";
    [Header("接入渠道名称")]
    public string Action_ChannelName_android = "AppAndroid";

    [Header("--------------归因ios-----行为数据源ID-----------------")]
    public string Action_AppId_ios = "";
    [Header("接入密钥")]
    public string Action_SecretKey_ios = "";
    [Header("接入渠道名称")]
    public string Action_ChannelName_ios = "AppIOS";




    [Header("------可以不用填写,只是备忘-------")]
    public string GameName = "";
    [Header("可以不用填写,只是备忘")]
    public string PackageName = "";
}
