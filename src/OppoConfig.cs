/*
 * Inspector-editable asset with an app secret, an ad app ID and IDs for banner, two interstitial
 * slots, rewarded, splash and full-screen video ads.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "OppoAsset", menuName = "EVVANOR/CreatOppoAsset")]
public class OppoConfig : ScriptableObject
{
    [Header("联运AppID")]
    public string AppSecret = "";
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
    [Header("全屏视频ID")]
    public string FullScreenVideoCodeID = "";

}
