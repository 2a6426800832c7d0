namespace Emoji
{
    /// <summary>
    /// Kind of a message segment: plain text, or an emoji name written in brackets.
    /// </summary>
    public enum MessageCreatorType
    {
        Text,
        Emoji,
    }
}
