/*
 * Shows the player's star points, writing the value directly on enable and scrolling from the old
 * number to the new one when the star-point change event fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarPannel : DataPannel<StarPannel>
{
    public Text _StarPoint;

    protected override void OnAwake()
    {
        // The event overload ignores its args and rereads the value from player data.
        EventCentre.AddListener<OnChangeStarPointArgs>(GameEventType.OnChangeStarPoint, UpdateStarPoint);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateStarPoint();
    }

    public void UpdateStarPoint()
    {
        _StarPoint.text = Singleton<LocalDataCtrl>.Instance._PlayerData.starPoint.ToString();
    }

    void UpdateStarPoint(OnChangeStarPointArgs args)
    {
        string newValue = Singleton<LocalDataCtrl>.Instance._PlayerData.starPoint.ToString();
        UpdateNumber(_StarPoint, newValue);
    }
}
