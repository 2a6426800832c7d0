/*
 * Shows or hides a help panel together with a hand tip pointing at _TipPos, and tracks whether the
 * panel is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnswerHelpBox : MonoBehaviour
{
    public bool _IsOpen { get; private set; }
    public UIButton _Button;
    public Transform _HelpBox;
    public Transform _TipPos;

    void Awake()
    {
        // Wired once in Awake, so the close button keeps working across disable and enable.
        _Button.onClick.AddListener(Hide);
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public void Show()
    {
        ToggleHelpBoxVisible(true);
        UIRoot.Instance.ShowHandTipClick(_TipPos.transform.position, 0);
        _IsOpen = true;
    }

    public void Hide()
    {
        ToggleHelpBoxVisible(false);
        UIRoot.Instance.HideHandTip();
        _IsOpen = false;
    }

    private void ToggleHelpBoxVisible(bool visible)
    {
        _HelpBox.gameObject.SetActive(visible);
    }
}
