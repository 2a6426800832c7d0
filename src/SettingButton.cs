/*
 * Opens the settings popup when the assigned button is clicked, with the click handler attached
 * only while this component is enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SettingButton : MonoBehaviour
{
    public UIButton Setting;

    public void OnEnable()
    {
        Setting.onClick.AddListener(OpenSettingView);
    }
    public void OnDisable()
    {
        Setting.onClick.RemoveListener(OpenSettingView);
    }
    public void OpenSettingView()
    {
        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Setting>(PopWindowName.Pop_Setting);
    }
}
