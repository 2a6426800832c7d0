/*
 * Editor-created asset holding one ad ID string, empty by default.
 */
using EVVANOR;
using UnityEngine;

[CreateAssetMenu(fileName = "UnityAdAsset", menuName = "EVVANOR/CreatUnityAdAsset")]
public class UnityAdAsset : ScriptableObject
{
    [Header("广告ID")]
    public string AdId = "";
}
