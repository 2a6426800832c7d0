/*
 * Editor-created asset for this channel's ad account, feature flags and payment title.
 */
using EVVANOR;
using UnityEngine;

[CreateAssetMenu(fileName = "TanvADAsset", menuName = "EVVANOR/CreatTanvADAsset")]
public class TanvADAsset : ScriptableObject
{
    [Header("-----是否需要插页广告-----")]
    public bool HaveInterteristalAd;

    /// <summary>
    /// Has no header of its own, so it appears directly under the interstitial header in the
    /// inspector.
    /// </summary>
    public bool HaveRecommendAd;

    [Header("-----广告UserId *必填-----")]
    public string UserId = "";

    [Header("-----AppID *必填-----")]
    public string AdAppId = "";

    [Header("-----AppKey *必填-----")]
    public string AppKey = "";

    [Header("-----AdmobID *有此广告必填-----")]
    public string AdmobID = "";

    /// <summary>
    /// Defaults to true, unlike the two flags above, which default to false.
    /// </summary>
    [Header("-----是否检查友盟统计配置-----")]
    public bool isCheckUmeng = true;

    /// <summary>
    /// Game title shown for Android payment.
    /// </summary>
    [Header("-----安卓支付显示的游戏标题-----")]
    public string payTitle = "";

    [Header("可以不用填写,只是备忘")]
    public string GameName = "";

    [Header("可以不用填写,只是备忘")]
    public string PackageName = "";
}
