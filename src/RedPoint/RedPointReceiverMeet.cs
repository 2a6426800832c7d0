/*
 * Red dot for a single encounter condition that is acknowledged automatically when its object is
 * disabled.
 */
using UnityEngine;

namespace RedPoint
{
  //相遇事件红点
  public class RedPointReceiverMeet : RedPointReceiver
  {
    public string _NeedMessage;
    public Transform _Notice;

    protected override void OnEnable()
    {
      base.OnEnable();
    }

    protected override void OnDisable()
    {
      base.OnDisable();
      // Leaving the view counts as seeing the notice, so it is marked checked after unregistering.
      SetMakeSure();
    }

    protected override void OnNoticeOn()
    {
      _Notice.gameObject.SetActive(true);
    }

    protected override void OnNoticeOff()
    {
      _Notice.gameObject.SetActive(false);
    }

    public override RedPointDataCheck GetCondition()
    {
      return new RedPointDataCheck(this._NoticeType, this._NeedMessage);
    }
  }
}
