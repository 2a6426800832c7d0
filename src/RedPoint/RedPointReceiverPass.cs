/*
 * Merges several notice types into one red dot. Each info entry registers with the manager as its
 * own receiver and forwards any notice to the owning pass component. The owner then shows the dot
 * unless every entry's condition is checked.
 */
using System;
using UnityEngine;

namespace RedPoint
{
  [Serializable]
  public class RedPointReceiverPassInfo : IRedPointReceiver
  {
    public RedPointReceiverPass _Pass;
    public RedPointType _NoticeType;

    public RedPointType NoticeType
    {
      get { return _NoticeType; }
    }

    public RedPointDataCheck GetCondition()
    {
      // The message is empty, so this matches only records that were added with an empty message
      // for the type.
      return new RedPointDataCheck(this.NoticeType, "");
    }

    public void Notice(RedPointDataCheck args)
    {
      _Pass.UpdateState();
    }
  }

  /// <summary>
  /// 多个相遇事件红点
  /// </summary>
  public class RedPointReceiverPass : MonoBehaviour
  {
    public Transform _RedPoint;

    [Space(10f)]
    public RedPointReceiverPassInfo[] _NoticeConditions = new RedPointReceiverPassInfo[0];

    private void OnEnable()
    {
      foreach (RedPointReceiverPassInfo info in _NoticeConditions)
      {
        RedPointManager.RegisteInstance(info);
      }

      if (_NoticeConditions.Length == 0)
      {
        Debug.LogWarning(this.name + " RpRecPass Noti Condition leng =0");
      }

      // Refreshes on enable because notices sent while disabled were not received.
      UpdateState();
    }

    private void OnDisable()
    {
      foreach (RedPointReceiverPassInfo info in _NoticeConditions)
      {
        RedPointManager.UnRegisteInstance(info);
      }
    }

    public void UpdateState()
    {
      // Starts true so that an empty array leaves the dot hidden.
      bool isAllMake = true;
      RedPointDataCheck condition;

      foreach (var item in _NoticeConditions)
      {
        condition = item.GetCondition();
        isAllMake &= Singleton<RedPointManager>.Instance.IfChecked(condition);
      }

      // For example, with two entries where one is still unchecked, isAllMake becomes false and
      // the dot shows.
      _RedPoint.gameObject.SetActive(!isAllMake);
    }
  }
}
