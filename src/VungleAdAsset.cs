/*
 * Editor-created asset holding three ad ID strings, each empty by default.
 */
using EVVANOR;
using UnityEngine;

[CreateAssetMenu(fileName = "VungleAdAsset", menuName = "EVVANOR/CreatVungleAdAsset")]
public class VungleAdAsset : ScriptableObject
{
    [Header("广告ID")]
    public string AdId = "";

    public string DefaultID = "";

    public string RewardedID = "";
}
