/*
 * Editor-created asset holding this channel's union app ID, ad app ID and ad slot IDs as strings,
 * all empty by default.
 */
using EVVANOR;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "VivoAsset", menuName = "EVVANOR/CreatVivoAsset")]
public class VivoAsset : ScriptableObject
{
    [Header("联运AppID")]
    public string UnionAppId = "";

    [Header("广告AppID")]
    public string AdAppId = "";

    [Header("横幅bannerID")]
    public string BannerCodeID = "";

    /// <summary>
    /// Two interstitial IDs are kept, numbered 1 and 2.
    /// </summary>
    [Header("插页ID_1")]
    public string InterteristalCodeID = "";

    [Header("插页ID_2")]
    public string InterteristalCodeID2 = "";

    [Header("激励ID")]
    public string RewardVideoCodeID = "";

    [Header("开屏ID")]
    public string SplashCodeID = "";
}
