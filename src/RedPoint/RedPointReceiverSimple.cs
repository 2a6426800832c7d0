/*
 * Red dot whose condition includes a configurable message. It is acknowledged when its button is
 * clicked, and it refreshes when enabled and whenever the message changes.
 */
using UnityEngine;
using UnityEngine.Events;

namespace RedPoint
{
  //简单相遇事件红点
  public class RedPointReceiverSimple : RedPointReceiver
  {
    [SerializeField]
    string _NeedMessage;
    public Transform _Notice;
    public UIButton _Button;

    protected override void OnEnable()
    {
      base.OnEnable();
      // The listener is added on enable and removed on disable, so clicks acknowledge only while
      // it is active.
      this._Button.onClick.AddListener(SetMakeSure);
      this.UpdateState();
    }

    protected override void OnDisable()
    {
      base.OnDisable();
      this._Button.onClick.RemoveListener(SetMakeSure);
    }

    /// <summary>
    /// The message is part of the condition, so changing it switches which record is queried, and
    /// the state is refreshed right away.
    /// </summary>
    public void SetMessage(string needMessage)
    {
      this._NeedMessage = needMessage;
      this.UpdateState();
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
