/// <summary>
/// A count that recovers one point per cycle up to a maximum; PassTimeUtility settles it.
/// </summary>
public interface IPassTime
{
    int RecoverTimestamp { get; set; }
    int CurrentValue { get; }
    int MaxValue { get; }
    int RecoverCycle { get; }
    void OnGetBonus(int appendValue);
}
