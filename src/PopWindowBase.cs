using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of the pop-ups. PopWindowManager shows them one at a time, in the order they were asked for.
/// </summary>
public class PopWindowBase : GameBase
{
    /// <summary>
    /// Seconds of the shrink that Close plays before the pop-up goes.
    /// </summary>
    const float CloseSeconds = 0.15f;

    /// <summary>
    /// Index of the UIRoot pop-up panel this pop-up sits under.
    /// </summary>
    public int m_Depth;

    /// <summary>
    /// Optional; closes the pop-up.
    /// </summary>
    public UIButton m_CloseButton;

    public PopWindowName m_PopWindowName { get; private set; }

    public bool IsOpen { get; private set; }

    /// <summary>
    /// Runs at the next close only; its listeners are dropped afterwards.
    /// </summary>
    public UnityEvent onCloseDoOnce = new UnityEvent();

    private bool _IsClosing;

    public virtual void Init(PopWindowName Name)
    {
        m_PopWindowName = Name;
        if (null != m_CloseButton)
        {
            m_CloseButton.onClick.AddListener(CloseSelf);
        }
    }

    /// <summary>
    /// A pop-up that cannot open now is not queued.
    /// </summary>
    public virtual bool CanOpen()
    {
        return true;
    }

    public virtual void Open()
    {
        transform.DOKill();
        _IsClosing = false;
        transform.localScale = Vector3.one;
        IsOpen = true;
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// Shrinks the pop-up, then closes it. Closing a pop-up that is still waiting in the queue only
    /// takes it out of the queue.
    /// </summary>
    public virtual void Close()
    {
        if (!IsOpen)
        {
            CloseImmediate();
            return;
        }
        if (_IsClosing)
        {
            return;
        }
        _IsClosing = true;
        transform.DOScale(Vector3.zero, CloseSeconds).OnComplete(CloseImmediate);
    }

    public void CloseSelf()
    {
        Close();
    }

    /// <summary>
    /// Closes at once, without the shrink.
    /// </summary>
    public void CloseImmediate()
    {
        transform.DOKill();
        _IsClosing = false;
        if (IsOpen)
        {
            IsOpen = false;
            gameObject.SetActive(false);
            transform.localScale = Vector3.one;
            OnClose();
            var once = onCloseDoOnce;
            onCloseDoOnce = new UnityEvent();
            once.Invoke();
        }
        MonoSingleton<PopWindowManager>.Instance.OnWindowClosed(this);
    }

    protected virtual void OnClose()
    {
    }
}
