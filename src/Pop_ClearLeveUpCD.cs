/*
 * Popup whose OK button asks the teacher controller to clear the level-up cooldown of the teacher
 * in _TeacherID, passing Close as the callback.
 */
using UnityEngine;
using Teacher;
public class Pop_ClearLeveUpCD : PopWindowBase
{
    public UIButton _OK;
    /// <summary>
    /// Must be set by the opener before the button is clicked.
    /// </summary>
    public string _TeacherID { get; set; }
    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
        _OK.onClick.AddListener(this.OnClickButton);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }
    void OnClickButton()
    {


        TeacherCharacterCtrl.Instance.RewardClearLvUpCd(_TeacherID, this.Close);
    }
}
