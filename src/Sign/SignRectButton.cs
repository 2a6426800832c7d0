/*
 * Lets a sign cell respond to clicks only while it shows a locked character, opening the character
 * tag view for that ID. SignRect calls OnCompleteSetStyle after each style update so the button
 * state follows the cell.
 */
using UnityEngine;

namespace Sign
{
  [RequireComponent(typeof(SignRect))]
  [RequireComponent(typeof(UIButton))]
  public class SignRectButton : MonoBehaviour, ISignRectObserver
  {
    public SignCharacterTag _TagView;
    private SignRect _SignRect;
    private UIButton _Button;

    void Awake()
    {
      _SignRect = this.GetComponent<SignRect>();
      _Button = this.GetComponent<UIButton>();
    }

    void OnEnable()
    {
      _Button.onClick.AddListener(OnClickButton);
    }

    void OnDisable()
    {
      _Button.onClick.RemoveListener(OnClickButton);
    }

    private void OnClickButton()
    {
      // Clicks do nothing when the cell shows no character.
      if (string.IsNullOrEmpty(_SignRect.ShownCharacterID))
        return;

      _TagView.Open();
      _TagView.SetStyle(_SignRect.ShownCharacterID);
    }

    public void OnCompleteSetStyle()
    {
      bool isEnable = false;
      int temp;
      // The button is enabled only when the ID is non-empty and parses as an integer.
      if (!string.IsNullOrEmpty(_SignRect.ShownCharacterID) && int.TryParse(_SignRect.ShownCharacterID, out temp))
      {
        isEnable = true;
      }

      // The property is written only when the value actually changes.
      if (isEnable != _Button.enabled)
        _Button.enabled = isEnable;
    }
  }
}
