using UnityEngine;

/// <summary>
/// Base of the full-screen windows that WindowManager opens under UIRoot's window panels.
/// </summary>
public class WindowBase : GameBase
{
    /// <summary>
    /// Index of the UIRoot window panel this window sits under.
    /// </summary>
    public int m_Depth;

    public bool IsOpen { get; private set; }

    /// <summary>
    /// How many times the window has been opened, this opening included.
    /// </summary>
    public int OpenTimes { get; private set; }

    public virtual void Init(WindowName Name)
    {
    }

    public virtual void Open()
    {
        OpenTimes++;
        IsOpen = true;
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
    }

    public virtual void Close()
    {
        IsOpen = false;
        gameObject.SetActive(false);
    }
}
