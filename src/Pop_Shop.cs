/*
 * Shop popup, openable only on the GooglePlay channel, that shows the player's current hearts,
 * keys, stars and prepare points. Open fills all four counters, and while the popup is enabled it
 * listens to the matching change events to refresh each one; SetOrder switches to a tab page.
 */
using Character;
using ItemSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店
/// </summary>
public class Pop_Shop : PopWindowBase
{
    public UIToggle[] _Pages;
    public Text[] _IAPBorads;


    public override void Open()
    {
        base.Open();

        UpdateTexts();
    }

    public override bool CanOpen()
    {
        return ChannelString.GetChannelID() == ChannelType.GooglePlay;
    }



    protected override void OnEnable()
    {
        base.OnEnable();

        // Each subscription here is removed one-for-one in OnDisable, so a hidden shop does not
        // update its texts.
        EventCentre.AddListener(GameEventType.OnChangeHP_NoArgs, UpdateHp);
        EventCentre.AddListener<OnKeyCountChangedArgs>(GameEventType.OnKeyCountChanged, OnKeyCountChanged);
        EventCentre.AddListener<OnChangeStarPointArgs>(GameEventType.OnChangeStarPoint, OnChangeStarPoint);
        EventCentre.AddListener(GameEventType.PreparePointChanged_NoArgs, UpdatePreparePoint);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        EventCentre.RemoveListener(GameEventType.OnChangeHP_NoArgs, UpdateHp);
        EventCentre.RemoveListener<OnKeyCountChangedArgs>(GameEventType.OnKeyCountChanged, OnKeyCountChanged);
        EventCentre.RemoveListener<OnChangeStarPointArgs>(GameEventType.OnChangeStarPoint, OnChangeStarPoint);
        EventCentre.RemoveListener(GameEventType.PreparePointChanged_NoArgs, UpdatePreparePoint);
    }

    private void UpdateHp()
    {
        // _IAPBorads is indexed by position: 0 hearts, 1 keys, 2 stars, 3 prepare points, so it
        // needs at least four entries.
        _IAPBorads[0].text = string.Format("当前拥有：{0}", Singleton<PlayerDataCtrl>.Instance.HeartPoint);
    }

    private void UpdateKey()
    {
        _IAPBorads[1].text = string.Format("当前拥有：{0}", Singleton<PlayerDataCtrl>.Instance.GetKeyCount());
    }

    private void UpdateStar()
    {
        _IAPBorads[2].text = string.Format("当前拥有：{0}", Singleton<PlayerDataCtrl>.Instance.GetStar());
    }

    private void UpdatePreparePoint()
    {
        _IAPBorads[3].text = string.Format("当前拥有：{0}", Singleton<PlayerDataCtrl>.Instance.GetPreparePoint());
    }

    private void OnKeyCountChanged(OnKeyCountChangedArgs args)
    {
        UpdateKey();
    }

    private void OnChangeStarPoint(OnChangeStarPointArgs args)
    {
        UpdateStar();
    }

    private void UpdateTexts()
    {
        UpdateHp();
        UpdateKey();
        UpdateStar();
        UpdatePreparePoint();
    }

    public void SetOrder(Pop_Shop_Order order)
    {
        // The enum value is used directly as the page index, so each Pop_Shop_Order value must
        // match a slot in _Pages.
        _Pages[(int)order].ToggleWithGroup();
    }
}
