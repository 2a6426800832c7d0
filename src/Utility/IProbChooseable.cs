namespace Utility
{
    /// <summary>
    /// An entry ProbabilityTool.ChooseData can pick, with GetPow as its weight.
    /// </summary>
    public interface IProbChooseable
    {
        float GetPow();
    }
}
