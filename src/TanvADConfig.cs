using UnityEngine;

/// <summary>
/// Editor asset for this network's ids; create it from the EVVANOR menu and fill every field marked
/// required.
/// </summary>
[CreateAssetMenuAttribute(fileName = "TanvADAsset", menuName = "EVVANOR/CreatTanvADAsset")]
public class TanvADConfig : ScriptableObject
{
    [Header("是否需要插页广告")]
    public bool HaveInterteristalAd;
    [Header("广告UserId *必填")]
    public string UserId = "";
    [Header("AppKey *必填")]
    public string AdAppId = "";
    [Header("AppKey *必填")]
    public string AppKey = "";
    [Header("AdmobID *有此广告必填")]
    public string AdmobID = "";
    [Header("可以不用填写,只是备忘")]
    public string GameName = "";
    [Header("可以不用填写,只是备忘")]
    public string PackageName = "";
}
