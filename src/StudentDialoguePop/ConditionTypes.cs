namespace StudentDialoguePop
{
    /// <summary>
    /// When a student line may be said; ScorePoint lines are chosen by item 1004's bonus range.
    /// </summary>
    public enum ConditionTypes
    {
        ScorePoint,
    }
}
