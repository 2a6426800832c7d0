/*
 * Editor asset, created from the EVVANOR menu, that holds three ad id strings.
 */
using UnityEngine;
[CreateAssetMenuAttribute(fileName = "VungleAdAsset", menuName = "EVVANOR/CreatVungleAdAsset")]
public class VungleAdConfig : ScriptableObject
{
    [Header("广告ID")]
    public string AdId = "";
    public string DefaultID = "";
    public string RewardedID = "";
}
