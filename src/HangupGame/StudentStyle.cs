namespace HangupGame
{
    /// <summary>
    /// Looks of a student; the value is the child index shown by StudentNodeRender.
    /// </summary>
    public enum StudentStyle
    {
        Normal,
        Sleep,
        Fast,
    }
}
