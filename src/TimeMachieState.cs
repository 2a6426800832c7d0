/// <summary>
/// The time machine's look; the names are the keys of its display groups.
/// </summary>
public enum TimeMachieState
{
    Active,
    IsCD,
}
