namespace Teacher
{
    /// <summary>
    /// Outcome of a teacher level-up attempt.
    /// </summary>
    public enum LevelUpResult
    {
        Error,
        Suc,
        Fail_Locked,
        Fail_SelfLvLimit,
        Fail_GlobalLvLimit,
        Fail_CD,
        Fail_PayStarPoint,
        Fail_PayPreparePoint,
    }
}
