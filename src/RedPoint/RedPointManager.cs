using System.Collections.Generic;

namespace RedPoint
{
  /// <summary>
  /// Keeps which notices are still unseen (RedPointData) and tells the enabled receivers of a type
  /// when one of its notices changes.
  /// </summary>
  public class RedPointManager : Singleton<RedPointManager>
  {
    static List<IRedPointReceiver> _Receivers = new List<IRedPointReceiver>();

    public RedPointData _RedPointData
    {
      get { return Singleton<LocalDataCtrl>.Instance._RedPointData; }
    }

    public void Init()
    {
      EventCentre.AddListener<OnMissionProgressUpdateArgs>(GameEventType.OnMissionProgressUpdate, args =>
      {
        // A mission's notice is added once it can be claimed: its need met, not yet claimed.
        if (args._Info.CheckMissionProgress() && !args._Info._MissionProgress.IsComplete)
        {
          AddNotice(RedPointType.MissionComplete, args._Info._Config.ID);
        }
      });
      EventCentre.AddListener<OnItemFragFullCollectedArgs>(GameEventType.OnItemFragFullCollected,
        args => AddNotice(RedPointType.ItemFragFullCollected, args._ItemID));
    }

    public static void RegisteInstance(IRedPointReceiver receiver)
    {
      if (!_Receivers.Contains(receiver))
      {
        _Receivers.Add(receiver);
      }
    }

    public static void UnRegisteInstance(IRedPointReceiver receiver)
    {
      _Receivers.Remove(receiver);
    }

    /// <summary>
    /// A condition that was never noticed counts as checked, so no badge shows for it.
    /// </summary>
    public bool IfChecked(RedPointDataCheck condition)
    {
      var args = _RedPointData.Find(condition);
      return args == null || args._HasCheck;
    }

    /// <summary>
    /// Marks the receiver's notice as seen.
    /// </summary>
    public void OnCheckNotice(IRedPointReceiver receiver)
    {
      var condition = receiver.GetCondition();
      var args = _RedPointData.Find(condition);
      if (args == null || args._HasCheck)
      {
        return;
      }

      args._HasCheck = true;
      LocalDataManager.Save(_RedPointData);
      NoticeReceivers(condition);
    }

    /// <summary>
    /// Marks the notice unseen, and with it the type's general notice (empty message) that the
    /// entry badges show.
    /// </summary>
    public void AddNotice(RedPointType type, string message)
    {
      var condition = new RedPointDataCheck(type, message);
      _RedPointData.AddUnCheck(condition);
      _RedPointData.AddUnCheck(new RedPointDataCheck(type, ""));
      LocalDataManager.Save(_RedPointData);
      NoticeReceivers(condition);
    }

    void NoticeReceivers(RedPointDataCheck condition)
    {
      foreach (var receiver in _Receivers.ToArray())
      {
        if (receiver.NoticeType == condition._Type)
        {
          receiver.Notice(condition);
        }
      }
    }
  }
}
