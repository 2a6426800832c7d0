/*
 * Inspector-editable asset, created from the Assets create menu, holding an app ID and four
 * ad-unit IDs whose Chinese headers label banner, square, interstitial and rewarded slots.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AdmobAsset", menuName = "EVVANOR/CreatAdmobAsset")]
public class AdmobConfig : ScriptableObject
{
    [Header("AdMobAppID")]
    public string AdMobAppId = "";
    [Header("横幅bannerID")]
    public string BannerCodeID = "";
    [Header("方形广告ID")]
    public string CubeCodeID = "";
    [Header("插页ID_1")]
    public string InterteristalCodeID = "";
    [Header("激励ID")]
    public string RewardVideoCodeID = "";
}
