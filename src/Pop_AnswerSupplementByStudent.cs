/*
 * Popup listing the classroom student counts that each grant one more daily answer, read from the
 * game config. Its button closes it and goes to level choice.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;


public class Pop_AnswerSupplementByStudent : PopWindowBase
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
        StringBuilder sb = new StringBuilder();
        int limit;
        // A null config array leaves the list empty, and int.Parse throws on a non-numeric entry.
        // For example, {"10","20","30"} gives "10、20、30".
        string[] studentLimit = LocalConfigsCtrl.Instance._GameConfig.AnswerLimitPerday_OverStudentBonus;
        if (studentLimit != null)
        {
            for (int i = 0, iMax = studentLimit.Length; i < iMax; i++)
            {
                limit = int.Parse(studentLimit[i]);
                sb.Append(limit);
                if (i != iMax - 1)
                {
                    sb.Append('、');
                }

            }
        }
        _TextInfo.text = string.Format("当教室中的学生数量达到\n<color=red>{0}名</color>时均可增加一次", sb.ToString());


        // Added on enable and removed on disable, which keeps one listener per enable.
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
