/*
 * Popup showing how many students are needed to unlock answering, taken from the game config into
 * a localized text. Its button closes the popup and goes to level choice.
 */
using UnityEngine;
using UnityEngine.UI;


public class Pop_AnswerUnlock : PopWindowBase
{
    public UIButton _ButtonGetStudent;//去获得
    public Text _TextInfo;

    #region Window 实现
    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        int unlockStudentCount = LocalConfigsCtrl.Instance._GameConfig.AnswerNeedStudent;
        _TextInfo.text = string.Format("Answer.1005".ToLanguage(),unlockStudentCount);
        // Paired with the removal in OnDisable so that repeated enabling adds no duplicate
        // listener.
        _ButtonGetStudent.onClick.AddListener(OnClickGetStudent);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _ButtonGetStudent.onClick.RemoveListener(OnClickGetStudent);
    }
    #endregion
    void OnClickGetStudent()
    {
        this.Close();
        Utility.SceneUtility.GotoChooseLevel();
    }
}
