using UnityEngine;

/// <summary>
/// Editor asset holding a single ad id; create it from the EVVANOR menu.
/// </summary>
[CreateAssetMenuAttribute(fileName = "UnityAdAsset", menuName = "EVVANOR/CreatUnityAdAsset")]
public class UnityAdsConfig : ScriptableObject
{
    [Header("广告ID")]
    public string AdId = "";
}
