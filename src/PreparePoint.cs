/*
 * Displays the player's prepare points: the value is written directly when the panel is enabled
 * and scrolled to the new number whenever the change event fires.
 */
using UnityEngine.UI;
using UnityEngine;

public class PreparePoint : DataPannel<PreparePoint>
{
    public Text _PreparePoint;

    /// <summary>
    /// 备战积分 弹出弹入 面板
    /// </summary>
    public Transform _PreparePannel;

    public Image _Icon;

    protected override void OnAwake()
    {
        // Subscribed once in OnAwake, with no removal in this class, so change events are handled
        // even while the panel is disabled.
        EventCentre.AddListener(GameEventType.PreparePointChanged_NoArgs, UpdatePreparePoint);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        UpdatePreparePointImmidiatly();
    }

    public void UpdatePreparePointImmidiatly()
    {
        _PreparePoint.text = Singleton<LocalDataCtrl>.Instance._PlayerData.preparePoint.ToString();
    }

    void UpdatePreparePoint()
    {
        UpdateNumber(_PreparePoint, Singleton<LocalDataCtrl>.Instance._PlayerData.preparePoint.ToString());
    }
}
