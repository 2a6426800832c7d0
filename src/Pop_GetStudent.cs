/*
 * Pop-up that keeps PopWindowBase behavior unchanged: its init, open, close and pause overrides
 * only call the base versions, and it holds one text field.
 */
using UnityEngine;
using UnityEngine.UI;
using Character;

public class Pop_GetStudent : PopWindowBase
{
    public Text studentNumber;

    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
    }

    public override void Open()
    {
        base.Open();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }

    protected override void OnPauseToggle(bool pause)
    {
        base.OnPauseToggle(pause);
    }
}
