namespace Teacher
{
    /// <summary>
    /// What a teacher level row costs, by its ConsumeType number; any other number is free.
    /// </summary>
    public enum LevelUpConsumeType
    {
        StarPoint = 1,
        PreparePoint = 2,
    }
}
