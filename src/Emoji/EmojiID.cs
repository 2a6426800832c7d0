namespace Emoji
{
    /// <summary>
    /// Icons a message can show as "[Name]"; the value is the child index of the sample icon.
    /// Award types are these names too. Null comes last: its index is the icon count, which shows
    /// none.
    /// </summary>
    public enum EmojiID
    {
        HeartPoint,
        StarPoint,
        Key,
        LearnPoint,
        PreparePoint,
        Student,
        AnswerTimes,
        Arrow,
        Null,
    }
}
