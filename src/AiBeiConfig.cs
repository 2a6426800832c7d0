/*
 * Inspector-editable asset holding an app ID and a private and public key pair.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AiBeiAsset", menuName = "EVVANOR/CreatAiBeiAsset")]
public class AiBeiConfig : ScriptableObject
{
    public string AppId = "";
    public string PrivateKey = "";
    public string PublicKey = "";
}
