using System.Collections;
using UnityEngine;

/// <summary>
/// The first screen: shows the logo for a moment, then hands over to the start window through the
/// screen transition and removes itself.
/// </summary>
public class LogoTransition : WindowBase
{
    /// <summary>
    /// Seconds the logo stays on screen.
    /// </summary>
    public float _Duration = 2f;

    public override void Open()
    {
        base.Open();
        StartCoroutine(Schedule());
    }

    IEnumerator Schedule()
    {
        yield return new WaitForSeconds(_Duration);
        UIRoot.Instance.ShowTransition(() =>
        {
            WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
            Destroy(gameObject);
        });
    }
}
