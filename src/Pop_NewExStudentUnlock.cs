/*
 * Announces a newly unlocked student: SetStyle shows the character's icon at native size along
 * with its first introduction text, and the button loads the classroom scene. The click listener
 * is added on enable and removed on disable, so it is never registered twice.
 */
using Character;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class Pop_NewExStudentUnlock : PopWindowBase
{
    public UIButton _Button;
    public Image _HeadIcon;
    public Text _Introduce;

    protected override void OnEnable()
    {
        base.OnEnable();
        _Button.onClick.AddListener(EnterClassrome);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _Button.onClick.RemoveListener(EnterClassrome);
    }

    private void EnterClassrome()
    {
        SceneUtility.GotoHangUpGameClassroom();
    }

    public void SetStyle(string characterID)
    {
        CharacterConfig config = Singleton<CharacterCtrl>.Instance.FindConfig(characterID);
        Sprite sprite = Singleton<CharacterCtrl>.Instance.LoadCharIconSprite(characterID);
        _HeadIcon.sprite = sprite;
        _HeadIcon.SetNativeSize();

        _Introduce.text = config.Introduce_1;
    }
}
