using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Progress bar with a fill and a label.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
    public Image _Fill;
    public Text _Text;

    /// <summary>
    /// Makes the label from the current and maximum values; without it the label reads "cur/max".
    /// </summary>
    public Func<int, int, string> _SetText;

    public void SetProgress(int cur, int max)
    {
        _Fill.fillAmount = max <= 0 ? 0 : Mathf.Clamp((float)cur / max, 0, 1);
        _Text.text = null != _SetText ? _SetText(cur, max) : string.Format("{0}/{1}", cur, max);
    }
}
