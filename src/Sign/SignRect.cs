/*
 * Sets up one sign-in day cell: its focus and claimed markers, a choice between normal and
 * character layouts, and the bonus text. The character layout is used only when the config names a
 * character the player has not unlocked yet. In that case ShownCharacterID is set, and any
 * ISignRectObserver on the same object is told once the style is applied.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Sign
{
  public class SignRect : MonoBehaviour
  {
    public Transform Focus;
    public Transform HasGot;
    public DisplayChildSwitchTool _DiffStyle;

    public SignRectContentNormal ContentNormal;
    public SignRectContentCharacter ContentCharacter;
    private SignRectContent _CurrentContent;

    public string ShownCharacterID { get; private set; }

    public void SetStyle(SignBonusConfig config, bool focus, bool hasGot)
    {
      SetFocus(focus);
      SetGot(hasGot);


      //目前显示的样式
      int diffStyle = 0;
      // Reset on every call so a reused cell never keeps the previous day's character.
      ShownCharacterID = "";
      string bonusCharacterID = config.BonusCharacterID;
      _CurrentContent = ContentNormal;
      // Both an empty ID and "0" mean the day has no character.
      if (!string.IsNullOrEmpty(bonusCharacterID) && bonusCharacterID != "0")
      {
        var character = Singleton<LocalDataCtrl>.Instance._PlayState.OwnCharacterState.GetCharacter(bonusCharacterID);
        // An already unlocked character falls back to the normal layout with the character image
        // hidden.
        if (character.IsUnlock)
        {
          diffStyle = 0;
          ContentCharacter.CharacterImage.gameObject.SetActive(false);
        }
        else
        {
          ShownCharacterID = character.ID;
          diffStyle = 1;
          _CurrentContent = ContentCharacter;
          ContentCharacter.CharacterImage.gameObject.SetActive(true);
        }
      }

      // The Day string is parsed as the slot index, and the first-week text shows while that
      // slot's first-week bonus is unclaimed.
      if (Singleton<SignCtrl>.Instance.HasFirstWeekBonus(config.Day.ToInt(0)))
      {
        _CurrentContent._BonusValue.SetMessage(
          "[" + config.FirstWeekBonusType + "] +" + config.FirstWeekBonusValue);
      }
      else
      {
        _CurrentContent._BonusValue.SetMessage("[" + config.BonusType + "] +" + config.BonusValue);
      }

      // Index 0 selects the normal layout and 1 the character layout.
      _DiffStyle.Display(diffStyle);

      ISignRectObserver ovserver = GetComponent<ISignRectObserver>();
      if (ovserver != null)
      {
        ovserver.OnCompleteSetStyle();
      }
    }

    public void SetFocus(bool focus)
    {
      this.Focus.gameObject.SetActive(focus);
    }

    public void SetGot(bool hasGot)
    {
      this.HasGot.gameObject.SetActive(hasGot);
    }
  }

  [System.Serializable]
  public class SignRectContent
  {
    public Emoji.EmojiMessage _BonusValue;
  }

  [System.Serializable]
  public class SignRectContentNormal : SignRectContent
  {
  }

  [System.Serializable]
  public class SignRectContentCharacter : SignRectContent
  {
    public Transform CharacterImage;
  }
}
