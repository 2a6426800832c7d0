/*
 * Popup shown after a won educate level, offering a free HP bonus or a larger one for a rewarded
 * ad. Both paths broadcast EducateBonusHP, with isAdBonus telling which was chosen. Both then
 * return to the map with the clear bonus and close the popup. The free HP for passing the level is
 * added to the ad amount only while the level state says it has not been taken.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Pop_Educate_Bonus : PopWindowBase
{


    //基础部分的 
    public UIButton bonus;
    public UIButton adBonus;
    public Transform bonus_hp;
    public Text adBonusHpText;
    public Text bonusHpText;
    public DisplayChildSwitchTool adBonusPic;

    #region 重写基类方法
    public override void Open()
    {
        base.Open();
        EventCentre.Broadcast(GameEventType.OnEducateSuc_NoArgs);

		// The ad amount is Bonus_Educate_Ad, plus PassLvBonus if the free HP is untaken. For
		// example, 5 and 3 show +8 on the ad button and +3 for the free one.
		var addHp = LocalConfigsCtrl.Instance._GameConfig.Bonus_Educate_Ad;
		if(!GameView.RiddleCtrl.Instance._CurrentRiddleData._RiddleLevelState.HasGetFreeHP)
        {
			bonus_hp.gameObject.SetActive(true);
			addHp += LocalConfigsCtrl.Instance._GameConfig.PassLvBonus;
			// The ad button picture changes on the same condition.
			adBonusPic.Display(1);
		}
        else
        {
			bonus_hp.gameObject.SetActive(false);
			adBonusPic.Display(0);
		}
		bonusHpText.text = "+" + LocalConfigsCtrl.Instance._GameConfig.PassLvBonus.ToString();
        adBonusHpText.text = "+" + addHp;		
	}
    protected override void OnClose()
    {
        base.OnClose();
    }
    #endregion

    #region 注册方法

    protected override void OnEnable()
    {
        base.OnEnable();
        bonus.onClick.AddListener(this.ClickBonus);
        adBonus.onClick.AddListener(this.ClickRewardBonus);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        bonus.onClick.RemoveListener(this.ClickBonus);
        adBonus.onClick.RemoveListener(this.ClickRewardBonus);
    }
    #endregion

    /// <summary>
    /// This path only broadcasts with isAdBonus false; it adds no HP itself here.
    /// </summary>
    void ClickBonus()
    {
        var eventArgs = new EducateBonusArgs();
        eventArgs.isAdBonus = false;
        EventCentre.Broadcast(GameEventType.EducateBonusHP, eventArgs);
        GameView.RiddleCtrl.Instance.BackMapAndGetRiddleClearBonus();
        CloseSelf();
    }

    void ClickRewardBonus()
    {
        //执行广告任务
        AdPlayManager adinstance = AdPlayManager.Instance;

        // Runs only when the ad gives its reward. It marks the free HP as taken so it is not added
        // again, then grants the HP.
        Action getreward = () =>
        {
            var evt = new EducateBonusArgs();
            evt.isAdBonus = true;
			var addHp = LocalConfigsCtrl.Instance._GameConfig.Bonus_Educate_Ad;
			if(!GameView.RiddleCtrl.Instance._CurrentRiddleData._RiddleLevelState.HasGetFreeHP)
            {
				GameView.RiddleCtrl.Instance._CurrentRiddleData._RiddleLevelState.HasGetFreeHP = true;
				addHp += LocalConfigsCtrl.Instance._GameConfig.PassLvBonus;
			}
			PlayerDataCtrl.Instance.AppendHp(addHp);			
			EventCentre.Broadcast(GameEventType.EducateBonusHP, evt);
        };


        adinstance.PlayReward(getreward,new PlayRewardArgs() { _EventValueID_Format = "GA.1001.EventValue.1005" });

        //以下是强行退关的处理
        GameView.RiddleCtrl.Instance.BackMapAndGetRiddleClearBonus();
        this.CloseSelf();
    }
}
