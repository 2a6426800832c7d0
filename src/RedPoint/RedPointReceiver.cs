/*
 * Base component for one red-point indicator. It registers with RedPointManager while enabled,
 * re-asks the manager whether its condition has been checked whenever a notice arrives, and calls
 * the subclass hooks to show or hide. SetMakeSure reports this receiver to the manager as
 * acknowledged.
 */
using UnityEngine;

namespace RedPoint
{
  //简单的接收者
  // 只要感知到一次通知,则判断是否要显示小红点,且感知是否要变为已通知
  public abstract class RedPointReceiver : MonoBehaviour, IRedPointReceiver
  {
    public RedPointType _NoticeType;

    [SerializeField]
    bool _IsOn = false;

    public abstract RedPointDataCheck GetCondition();

    #region IRedPointReceiver

    public RedPointType NoticeType
    {
      get { return _NoticeType; }
    }

    public bool IsOn
    {
      get { return _IsOn; }
    }

    public virtual void Notice(RedPointDataCheck args)
    {
      UpdateState();
    }

    #endregion

    protected abstract void OnNoticeOn();
    protected abstract void OnNoticeOff();

    public virtual void UpdateState()
    {
      // The dot shows while the manager reports the condition as not yet checked; _IsOn records
      // the last decision.
      bool isshow = !Singleton<RedPointManager>.Instance.IfChecked(GetCondition());
      if (isshow)
      {
        OnNoticeOn();
        _IsOn = true;
      }
      else
      {
        OnNoticeOff();
        _IsOn = false;
      }
    }

    public void SetMakeSure()
    {
      Singleton<RedPointManager>.Instance.OnCheckNotice(this);
    }

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnEnable()
    {
      // Registration follows the enabled lifetime, so a disabled receiver gets no notices.
      RedPointManager.RegisteInstance(this);
    }

    protected virtual void OnDisable()
    {
      RedPointManager.UnRegisteInstance(this);
    }

    protected virtual void Update()
    {
    }
  }
}
