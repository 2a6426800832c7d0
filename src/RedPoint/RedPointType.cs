namespace RedPoint
{
  /// <summary>
  /// What a notice badge tells of; each notice's message names the mission, achievement or item.
  /// </summary>
  public enum RedPointType
  {
    MissionComplete,
    AchieveComplete,
    ItemFragFullCollected,
  }
}
