/*
 * Keeps the committee button's indicator and remaining-time label in step with player data. It
 * polls every 0.1 seconds through a repeating timer that exists while the button is enabled. A
 * click opens one of two committee popups depending on the channel ID. In eternal mode the
 * indicator follows the eternal-active flag and shows an infinity label. Otherwise a positive
 * remaining time is shown as minutes and seconds.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClasscommitteeButton : MonoBehaviour
{
    public UIButton _Button;
    public TextMeshProUGUI partrolRemain; //班委巡逻剩余时间

    private void OnEnable()
	{
		// Refreshing once before the repeating timer starts fills the label immediately instead of
		// 0.1 seconds later.
		UpdateClassCommitteeTimeRemain();
		_Button.onClick.AddListener(OnClickClassCommittee);
		MonoSingleton<TimerManager>.Instance.AddTimerRepeat("CM_UI_UPDATE", 0.1f, UpdateClassCommitteeTimeRemain);
	}

    private void OnDisable()
	{
		_Button.onClick.RemoveListener(OnClickClassCommittee);
		MonoSingleton<TimerManager>.Instance.Destroy("CM_UI_UPDATE");
	}

    private void OnClickClassCommittee()
    {
        if (ChannelString.GetChannelID() == ChannelType.GooglePlay)
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_ClassCommitteeGP>(PopWindowName.Pop_ClassCommitteeGP);
        else
            MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_ClassCommittee>(PopWindowName.Pop_ClassCommittee);
    }

    public void ToggleClassCommittee(bool isOn)
	{
		// Only the button's first child is switched, so the button itself stays clickable.
		_Button.transform.GetChild(0).gameObject.SetActive(isOn);
	}

	private void OnClassCommitteeTimeOut()
	{
		var game = MonoSingleton<GameViewManager>.Instance.GetWindow<GameView_HangUp>(GameViewName.GameView_HangUp);
		var cm = game.classCommittee;

		ToggleClassCommittee(false);
		cm.gameObject.SetActive(false);
		partrolRemain.text = "";
	}

	private void UpdateClassCommitteeTimeRemain()
	{
		//无限的状态下直接显示激活
		if (Singleton<LocalDataCtrl>.Instance._PlayerData._IsClassCommitteeEternal)
        {
			if (Singleton<LocalDataCtrl>.Instance._PlayerData._ClassCommitteeEternalActive)
            {
				ToggleClassCommittee(true);
				partrolRemain.text = "∞";
			}
			else ToggleClassCommittee(false);
			return;
        }

		// The time is truncated to whole seconds and then split. For example, 125.7 becomes 125
		// and shows as 02:05, and past 99 minutes the minutes simply grow beyond two digits.
		int time = (int)Singleton<LocalDataCtrl>.Instance._PlayerData._ClassCommitteePatrolTimeRemain;
		if (time > 0)
		{
			ToggleClassCommittee(true);
			string m = (time / 60).ToString().PadLeft(2, '0');
			string s = (time % 60).ToString().PadLeft(2, '0');
			partrolRemain.text = string.Format("{0}:{1}", m, s);
		}
		else
		{
			// At zero or below, the label keeps its last text and only the first child is hidden.
			ToggleClassCommittee(false);
		}
	}
}
