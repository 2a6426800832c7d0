/// <summary>
/// The store channels the game is built for.
/// </summary>
public enum ChannelType
{
    GooglePlay,
    TapTap,
    YouLiangHui,
}
