/// <summary>
/// State badge of a level on the level map; the value is the index of the badge child shown.
/// </summary>
public enum PerLevelIcon_State
{
    NONE,
    Locked,
    PlayNotice,
    Done,
    AdButton,
}
