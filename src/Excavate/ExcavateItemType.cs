namespace Excavate
{
    /// <summary>
    /// Kind of a dig item, read from the config's ItemType number. The value is also the child
    /// index of the recall cell's style switch.
    /// </summary>
    public enum ExcavateItemType
    {
        None = 0,
        Ink = 1,
        Collection = 2,
        CharacterFragment = 3,
        Drink = 4,
    }
}
