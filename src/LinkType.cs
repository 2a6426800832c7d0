/// <summary>
/// The links of a channel that the game opens.
/// </summary>
public enum LinkType
{
    MoreGame,
    Channel_RateUs,
}
