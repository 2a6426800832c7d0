namespace Sign
{
  /// <summary>
  /// Marks a pop-out info panel (tag) of the sign window.
  /// </summary>
  public interface ITagView
  {
  }
}
