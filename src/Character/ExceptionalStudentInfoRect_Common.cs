/*
 * Fills a serializable group of UI elements from one character config: the localized name, two
 * introduction texts and the head icon loaded by ID and resized to its native size, keeping the
 * config for subclasses that override SetStyle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Character
{
    [System.Serializable]
    public class ExceptionalStudentInfoRect_Common {

    public Text Name;
    public Text Introduction;
    public Text Introduction_2;
    public Text Introduction_3;
    public UIButton Button;
    public Image HeadIcon;
    protected CharacterConfig _CharacterConfig;
    public virtual void SetStyle(CharacterConfig _CharacterConfig)
    {
        this._CharacterConfig = _CharacterConfig;
        Name.text = _CharacterConfig.NameID.ToLanguage();
        Introduction.text = _CharacterConfig.Introduce_1;
        Introduction_2.text = _CharacterConfig.Introduce_2;
        HeadIcon.sprite = Singleton<CharacterCtrl>.Instance.LoadCharIconSprite(_CharacterConfig.ID);
        HeadIcon.SetNativeSize();
    }
}
}
