namespace Achieve
{
    /// <summary>
    /// How an achievement counts its progress; AchieveCtrl builds the class Achieve_ + this name.
    /// </summary>
    public enum ConditionType
    {
        AllBestScore,
    }
}
