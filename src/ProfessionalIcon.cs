/*
 * Icon that opens the office help popup when clicked, if marked interactive.
 */
using UnityEngine;

public class ProfessionalIcon : MonoBehaviour
{
    public UIButton _Button;
    public bool _Interactive;

    private void Awake()
    {
        _Button.onClick.AddListener(OnClick);
    }

    void Start()
    {

    }

    void OnClick()
    {
        if (!_Interactive)
            return;
        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_OfficeHelp>(PopWindowName.Pop_OfficeHelp);
    }

    /// <summary>
    /// Keeps the flag and the button's enabled state together; OnClick also checks the flag.
    /// </summary>
    public void SetInteractive(bool isInteractive)
    {
        _Interactive = isInteractive;
        _Button.enabled = isInteractive;
    }
}
