/*
 * Displays the player's key count, refreshing it on each key-count change event while enabled, and
 * opens the key reward popup when the panel's own UIButton is clicked.
 */
using UnityEngine.UI;

public class KeyPannel : DataPannel<KeyPannel>
{

    public Text _KeyNumber;

	protected override void OnAwake()
	{


	}

	protected override void OnEnable()
	{
		base.OnEnable();

        UpdateKeyCount();
		_KeyNumber.text = Singleton<PlayerDataCtrl>.Instance.GetKeyCount().ToString();
		EventCentre.AddListener<OnKeyCountChangedArgs>(GameEventType.OnKeyCountChanged, OnKeyCountChanged);
		// Needs a UIButton on this same GameObject. Listeners added here are removed in OnDisable,
		// so they don't stack across enables.
		GetComponent<UIButton>().onClick.AddListener(OnClick);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		EventCentre.RemoveListener<OnKeyCountChangedArgs>(GameEventType.OnKeyCountChanged, OnKeyCountChanged);
		GetComponent<UIButton>().onClick.RemoveListener(OnClick);
	}

	private void OnKeyCountChanged(OnKeyCountChangedArgs args)
	{
		UpdateKeyCount();
	}

	private void OnClick()
	{
        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_AwardByAds_Key>(PopWindowName.Pop_AwardByAds_Key);
	}

    private void UpdateKeyCount()
    {
        _KeyNumber.text = Singleton<PlayerDataCtrl>.Instance.GetKeyCount().ToString();
    }
}
