/// <summary>
/// An exam simulation: made from an item level and bonus, it gives the score spread, the average
/// and the learn-point bonus.
/// </summary>
public interface IScoreSimulate
{
    int _averageScore { get; }
    int[] _scoreDistribute { get; }
    void Reset();
    void Create(int itemLv, int itemBonus);
    string FinalBonus();
}
