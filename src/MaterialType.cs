/// <summary>
/// The shared UI materials; each name is its file in Resources/Materials.
/// </summary>
public enum MaterialType
{
    UIDefault,
    ImageGrey,
}
