/*
 * Popup that activates or extends the class committee for a rewarded ad. Open picks the button and
 * text style by whether a patrol is running. The button closes the popup and requests the ad,
 * whose reward calls AddTime to add patrol time and broadcast a refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pop_ClassCommittee : PopWindowBase
{

    public UIButton mainBtn;
    public DisplayChildSwitchTool btnStyle;
    public DisplayChildSwitchTool textStyle;
    public Text textIntroduce;
    public Text textProlong;

    #region 初始化
    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
        mainBtn.onClick.AddListener(OnClickBtn);
    }
    #endregion

    #region 重写基类方法
    public override void Open()
    {
        base.Open();
        
        // Style index 1 is used while a patrol is running (extend); index 0 is used otherwise.
        int index = ClassCommittee.IsClassCommitteePatroling ? 1 : 0;

        //更新面板样式
        this.btnStyle.Display(index);
        this.textStyle.Display(index);

        //文案
        textIntroduce.text = string.Format("1.学生学习效率x2\n2.学生不会睡觉\n3.持续时间{0}秒", LocalConfigsCtrl.Instance._GameConfig.ClassCommitteePatrolTime);
        textProlong.text = string.Format("班委当前激活中，是否延长班委激活时间（延长{0}秒）", LocalConfigsCtrl.Instance._GameConfig.ClassCommitteePatrolTime);
    }

    protected override void OnClose()
    {
        base.OnClose();
    }
    protected override void OnPauseToggle(bool pause)
    {
        base.OnPauseToggle(pause);
    }
    #endregion

    #region 点击方法
    void OnClickBtn()
    {
        // The popup is closed before the ad starts, so the reward arrives after it is gone.
        this.Close();

        //打开广告
        AdPlayManager.Instance.PlayReward(OnClickAD, new PlayRewardArgs() { _EventValueID_Format = "GA.1001.EventValue.1004" });


    }
    void OnClickAD()
    {
        AddTime();
    }
    #endregion
    /// <summary>
    /// The time added is the configured patrol time plus the character's ClassCommitteeTime bonus.
    /// For example, a 60 s base and a 15 s bonus add 75 s.
    /// </summary>
    public void AddTime()
    {
        //增长时间，
        float baseTime = LocalConfigsCtrl.Instance._GameConfig.ClassCommitteePatrolTime;
        float addValue;
        Character.CharacterCtrl.Instance.GetCharacterBonus((int)(Character.CharacterAttribute.ClassCommitteeTime), out addValue);
        float _addTimeValue = baseTime + addValue;
        LocalDataCtrl.Instance._PlayerData.AddCmTime(_addTimeValue);
        //更新界面
        EventCentre.Broadcast(GameEventType.OnAddCmTimeFromPop_NoArgs);


    }

}
