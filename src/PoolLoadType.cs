/// <summary>
/// The pooled objects; each name is its prefab in the prefabs bundle.
/// </summary>
public enum PoolLoadType
{
    Hangup_TextFly,
}
