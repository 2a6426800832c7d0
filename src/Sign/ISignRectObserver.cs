namespace Sign
{
  /// <summary>
  /// A part of a sign cell that follows the style SignRect has just set.
  /// </summary>
  public interface ISignRectObserver
  {
    void OnCompleteSetStyle();
  }
}
