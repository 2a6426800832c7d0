/*
 * Editor asset, created from the EVVANOR menu, that holds a union app id, an ad app id and
 * per-format ad ids. Each is an empty string until filled in.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "VivoAsset", menuName = "EVVANOR/CreatVivoAsset")]
public class VivoConfig : ScriptableObject
{
    [Header("联运AppID")]
    public string UnionAppId="";
    [Header("广告AppID")]
    public string AdAppId = "";
    [Header("横幅bannerID")]
    public string BannerCodeID = "";
    [Header("插页ID_1")]
    public string InterteristalCodeID = "";
    [Header("插页ID_2")]
    public string InterteristalCodeID2 = "";
    [Header("激励ID")]
    public string RewardVideoCodeID = "";
    [Header("开屏ID")]
    public string SplashCodeID = "";
}
