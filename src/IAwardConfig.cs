/// <summary>
/// An award: its type (an EmojiID name such as "Key" or "StarPoint") and its amount.
/// </summary>
public interface IAwardConfig
{
    string GetAwardType();
    string GetAwardValue();
}
