namespace ItemSystem
{
    /// <summary>
    /// Button style of a recall cell; the value is the child index of its lock switch.
    /// </summary>
    public enum CollectionItemsInfoRect_Style
    {
        Locked,
        CanUnlock,
        Unlocked,
    }
}
