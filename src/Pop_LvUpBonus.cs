/*
 * Offers a free multi-level upgrade for a classroom ability. UpdateField stores the item and shows
 * its icon and its current and target levels, and the get button plays a rewarded ad before
 * applying the levels. Both the ad path and the cancel button broadcast the continue event with
 * the item ID and whether the ad was used.
 */
using HangupGame;
using UnityEngine;
using UnityEngine.UI;

public class Pop_LvUpBonus : PopWindowBase
{
    public UIButton _Btn_Cancel;
    public UIButton _Btn_Get;
    public Image _Img_Icon;
    public UnityEngine.UI.Text _Txt_Intro;
    public UnityEngine.UI.Text _Txt_FromLV;
    public UnityEngine.UI.Text _Txt_ToLv;

    /// <summary>
    /// Number of levels granted, used both in the displayed text and in LevelUp.
    /// </summary>
    private int plus = 3;
    private ClassroomAbility itemForPlus;

    public override void Init(PopWindowName Name)
    {
        base.Init(Name);
        _Btn_Get.onClick.AddListener(OnClickBtn);
        _Btn_Cancel.onClick.AddListener(CancelBonus);
    }

    private void CancelBonus()
    {
        EventCentre.Broadcast<AD_ItemLevelUpContinueArgs>(GameEventType.AD_ItemLevelUpContinue, new AD_ItemLevelUpContinueArgs()
        {
            continueLevelUpItemID = itemForPlus._ItemID,
            isAdBonus=false
        });
        Close();
    }

    private void OnClickBtn()
    {
        // Without a prior UpdateField call there is no item, so the click does nothing.
        if (null == itemForPlus)
        {
            return;
        }
        Singleton<AdPlayManager>.Instance.PlayReward(
            () =>
            {
                itemForPlus.LevelUp(plus, true);
                EventCentre.Broadcast<AD_ItemLevelUpContinueArgs>(GameEventType.AD_ItemLevelUpContinue, new AD_ItemLevelUpContinueArgs()
                {
                     continueLevelUpItemID=itemForPlus._ItemID,
                     isAdBonus=true
                });
                Close();
            },
            new PlayRewardArgs()
            {
                _EventValueID_Format = "GA.1001.EventValue.1007"
            }
            );
    }

    public void UpdateField(ClassroomAbility itemForPlus)
    {
        this._Img_Icon.sprite = itemForPlus._Render.GetIcon();
        this._Img_Icon.SetNativeSize();
        HangupItemState itemState = Singleton<ClassroomAbilityCtrl>.Instance.GetItemState(itemForPlus._ItemID);
        this._Txt_Intro.text = string.Format("获得免费连升{0}级的机会！", plus);
        this._Txt_FromLV.text = string.Format("LV.{0}", itemState.lv);
        // The stored level is a string parsed as an integer, e.g. "12" shows LV.12 to LV.15 with
        // plus at 3.
        this._Txt_ToLv.text = string.Format("LV.{0}", int.Parse(itemState.lv) + plus);
        this.itemForPlus = itemForPlus;
    }
}
