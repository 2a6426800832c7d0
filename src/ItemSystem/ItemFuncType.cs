namespace ItemSystem
{
    /// <summary>
    /// What a usable item does, read from its config's ItemFuncType number.
    /// </summary>
    public enum ItemFuncType
    {
        None = 0,
        Drink = 1,
    }
}
