/*
 * Popup shown after a failed educate level. Give up broadcasts OnEducateFail with selectGiveup
 * true and returns to the map with the clear bonus. Retry broadcasts it with false and reloads the
 * educate scene. Both close the popup, and on open it plays the failure sound and shows the HP
 * amounts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pop_Educate_Fail : PopWindowBase {


    public UIButton _GiveUp;
    public UIButton _ReTry;
    public Transform _NormalBonus;
    public Text _Txt_NormalBonus;
    public Text _Txt_EducateBonus;
    #region 重写基类方法


    protected override void OnEnable()
    {
        base.OnEnable();
        this._GiveUp.onClick.AddListener(this.CilckGiveUp);
        this._ReTry.onClick.AddListener(this.ClickRetry);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        this._GiveUp.onClick.RemoveListener(this.CilckGiveUp);
        this._ReTry.onClick.RemoveListener(this.ClickRetry);
    }
    void CilckGiveUp()
    {
        var evt = new OnEducateFailArgs();
        evt.selectGiveup = true;
        EventCentre.Broadcast(GameEventType.OnEducateFail, evt);

        GameView.RiddleCtrl.Instance.BackMapAndGetRiddleClearBonus();
        CloseSelf();
    }

    void ClickRetry()
    {
        var evt = new OnEducateFailArgs();         
        evt.selectGiveup = false;
        EventCentre.Broadcast(GameEventType.OnEducateFail, evt);

        Utility.SceneUtility.GotoEducate();

        CloseSelf();
    }

    public override void Open()
    {
        base.Open();
        SoundManager.Instance.PlayEffect(SoundName.educate_fail);
        //更新显示信息
        UpdateText();

    }
    protected override void OnClose()
    {
        base.OnClose();
    }
    #endregion


    void UpdateText()
    {
		// Same amount rule as the bonus popup: Bonus_Educate_Ad, plus PassLvBonus while the free
		// HP is untaken, in which case the normal bonus row is shown too. Otherwise that row is
		// hidden and its text emptied.
		int addHp = LocalConfigsCtrl.Instance._GameConfig.Bonus_Educate_Ad;
		if(!GameView.RiddleCtrl.Instance._CurrentRiddleData._RiddleLevelState.HasGetFreeHP)
		{
			_NormalBonus.gameObject.SetActive(true);
			addHp += LocalConfigsCtrl.Instance._GameConfig.PassLvBonus;
			_Txt_NormalBonus.text = "+" + LocalConfigsCtrl.Instance._GameConfig.PassLvBonus;
        }else{
			_NormalBonus.gameObject.SetActive(false);
			_Txt_NormalBonus.text = "";
		}
        _Txt_EducateBonus.text = "+" + addHp;
    }
}
