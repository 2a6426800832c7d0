using UnityEngine;

/// <summary>
/// Base of the game views (riddle, classroom, quiz, dig, educate) that GameViewManager opens under
/// UIRoot's game view panels.
/// </summary>
public class GameViewBase : GameBase
{
    /// <summary>
    /// Index of the UIRoot game view panel this view sits under.
    /// </summary>
    public int m_Depth;

    public bool IsOpen { get; private set; }

    public virtual void Init(GameViewName Name)
    {
    }

    public virtual void Open()
    {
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
