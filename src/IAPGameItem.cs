/*
 * Shop entry that either sells an IAP product or, when _IsReward is set, grants an award after a
 * rewarded ad.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Award type plus amount; the amount is a string converted with ToInt in GetAward.
/// </summary>
[System.Serializable]
public class ReawrdAwardInfo
{
    public IAPAwardType _AwardType;
    public string _AwardValue;
}

public class IAPGameItem : GameBase
{
    public int _IAPItemID;
    public Image _Icon;
    public Text _Number;
    public Text _Price;
    public UIButton _Button;
    //区分类型对应的显示
    public DisplayChildSwitchTool _RewardDiff;
    public bool _IsReward;

    [SerializeField]
    private ReawrdAwardInfo _Info;

    /// <summary>
    /// Runs in the editor, switching the child display to 1 for rewards and 0 for purchases.
    /// </summary>
    private void OnValidate()
    {
        if (_IsReward)
        {
            _RewardDiff.Display(1);
        }
        else
        {
            _RewardDiff.Display(0);
        }
    }

    protected override void OnAwake()
    { }

    /// <summary>
    /// The click listener is added on enable and removed on disable, so re-enabling never doubles
    /// it; the labels refresh on each enable.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        _Button.onClick.AddListener(OnClickButton);
        UpdateState();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _Button.onClick.RemoveListener(OnClickButton);
    }

    /// <summary>
    /// Reward items show "x" plus the award value; purchase items show amount and price only for an
    /// ID above 0.
    /// </summary>
    void UpdateState()
    {
        if (_IsReward)
        {
            if(_Info != null)
            _Number.text ="x"+ _Info._AwardValue;
        }
        else
        {
            if (_IAPItemID > 0)
            {
                _Number.text ="x"+ IAPManager.Instance.GetBuyNumByID(_IAPItemID);
                _Price.text = IAPManager.Instance.GetProdectPrice(_IAPItemID).ToString();
            }
        }
    }

    private void OnClickButton()
    {
        if (_IsReward)
        {
            if (_Info != null)
            {
                // The award is granted only in the callback passed to PlayReward, with an event ID
                // carrying the award type.
                AdPlayManager.Instance.PlayReward(() =>
                    {
                        GetAward();
                    },
                    new PlayRewardArgs()
                    {
                        _EventValueID_Format = string.Format("内购界面看广告_{0}", _Info._AwardType),
                    });
            }
        }
        else
        {
            if (_IAPItemID > 0)
            {
                IAPCtrl.Instance.Purchase(_IAPItemID);
            }
        }
    }

    /// <summary>
    /// Adds the award amount to the matching player value; types not listed grant nothing.
    /// </summary>
    void GetAward()
    {
        if (_Info == null)
            return;
        switch (_Info._AwardType)
        {
            case IAPAwardType.HP:
                PlayerDataCtrl.Instance.AppendHp(_Info._AwardValue.ToInt());
                break;
            case IAPAwardType.Key:
                PlayerDataCtrl.Instance.AddKey(_Info._AwardValue.ToInt(),true);
                break;
            case IAPAwardType.Star:
                PlayerDataCtrl.Instance.AppendStarPoint(_Info._AwardValue.ToInt());
                break;
            case IAPAwardType.Bulb:
                PlayerDataCtrl.Instance.AppenPreparePoint(_Info._AwardValue.ToInt(),true);
                break;
        }
    }
}
