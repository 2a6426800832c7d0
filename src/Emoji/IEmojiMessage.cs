namespace Emoji
{
    /// <summary>
    /// A label that shows text with "[EmojiID]" icons in it.
    /// </summary>
    public interface IEmojiMessage
    {
        void SetMessage(string richText);
    }
}
