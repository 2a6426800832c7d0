namespace RedPoint
{
  /// <summary>
  /// A badge that RedPointManager tells when a notice of its type changes.
  /// </summary>
  public interface IRedPointReceiver
  {
    RedPointType NoticeType { get; }

    RedPointDataCheck GetCondition();

    void Notice(RedPointDataCheck args);
  }
}
