/*
 * Announces a newly unlocked teacher: SetStyle shows the teacher's head icon at native size and
 * the introduction from config. The button closes the pop-up and loads the teacher office scene.
 * The listener is paired with enable and disable, so it is registered once.
 */
using UnityEngine;
using UnityEngine.UI;
using Teacher;
using Utility;

public class Pop_NewTeacherUnlock : PopWindowBase
{
    public UIButton _Button;
    public Image _HeadIcon;
    public Text _Introduce;

    protected override void OnEnable()
    {
        base.OnEnable();
        _Button.onClick.AddListener(EnterOffice);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _Button.onClick.RemoveListener(EnterOffice);
    }

    private void EnterOffice()
    {
        Close();
        SceneUtility.GotoTeacherOffice();
    }

    public void SetStyle(string teacherID)
    {
        TeacherCharacterConfig config = Singleton<TeacherCharacterCtrl>.Instance.FindConfig(teacherID);
        Sprite sprite = Singleton<TeacherCharacterCtrl>.Instance.GetHeadIcon(teacherID);
        _HeadIcon.sprite = sprite;
        _HeadIcon.SetNativeSize();

        _Introduce.text = config.Introduce;
    }
}
