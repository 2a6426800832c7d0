namespace Teacher
{
    /// <summary>
    /// Read from TeacherCharacterConfig.UnlockType: "1" by clearing a level, "2" by signing in.
    /// </summary>
    public enum TeacherUnlockType
    {
        Level = 1,
        Sign = 2,
    }
}
