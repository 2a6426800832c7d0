/// <summary>
/// The asset bundles that ship with the game; each name is the bundle's folder in StreamingAssets.
/// GameManager loads every one of them at start.
/// </summary>
public enum AssetBundleNames
{
    gamedatas,
    prefabs,
    textures,
}
