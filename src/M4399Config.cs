/*
 * Inspector-editable asset holding an ad app ID and IDs for banner, square banner, two
 * interstitial slots, rewarded, splash and full-screen video ads, as its Chinese headers label
 * them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "M4399Asset", menuName = "EVVANOR/CreatM4399Asset")]
public class M4399Config : ScriptableObject
{
    [Header("广告AppID")]
    public string AdAppId = "";
    [Header("横幅bannerID")]
    public string BannerCodeID = "";
    [Header("方形bannerID")]
    public string CubeCodeID = "";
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
