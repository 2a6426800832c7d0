/*
 * Plays a notice animation in the classroom and points the player at an ability to level up. A
 * timer that restarts whenever the player starts overlapping the classroom plays the animation
 * every _ShowNoticeWhenPlayerStay seconds. The animation also plays once after the hang-up guide
 * completes and no popup is open. Each play raises a counter, and the next overlap clears it and
 * shows hand tips on the lowest-levelled visible ability. The object deactivates itself once the
 * levels of items 1001 to 1004 sum to 30 or more.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using HangupGame;
using GuideSystem;

public class Classroom_NoticeGuide : GameBase
{
    public Animator _Animator;
    public float _ShowNoticeWhenPlayerStay = 30;
    float _Timer;
    int _ShowHandTipsCountForClick;


    protected override void OnAwake()
    {
		UpdateVisible();
		// Listeners are added on awake and removed on destroy.
		EventCentre.AddListener<PlayerHandle_ClassroomStartOverlapArgs>(GameEventType.PlayerHandle_ClassroomStartOverlap, PlayerHandle_ClassroomStartOverlap);
		EventCentre.AddListener<GuideCompleteAllArgs>(GameEventType.GuideCompleteAll, OnGuideCompleteAll);
		EventCentre.AddListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnItemLvUp);
	}

	protected override void OnGameObjectDestroy()
	{
		EventCentre.RemoveListener<PlayerHandle_ClassroomStartOverlapArgs>(GameEventType.PlayerHandle_ClassroomStartOverlap, PlayerHandle_ClassroomStartOverlap);
		EventCentre.RemoveListener<GuideCompleteAllArgs>(GameEventType.GuideCompleteAll, OnGuideCompleteAll);
		EventCentre.RemoveListener<OnItemLvUpArgs>(GameEventType.OnItemLvUp, OnItemLvUp);
	}
    
	void UpdateVisible()
    {
		if (CheckIfShow() == false)
        {
			gameObject.SetActive(false);
			return;
        }
    }

	private void OnItemLvUp(OnItemLvUpArgs args)
    {
		UpdateVisible();
    }

	private void OnGuideCompleteAll(GuideCompleteAllArgs args)
	{
		if (args._GuideID == GuideGroupID.HangUpGame)
		{
            CoroutineManager.Instance.AddCoroutine("ClassRoomGuideNotice", IGuideCompleteAll());
        }
	}

    private IEnumerator IGuideCompleteAll()
    {
		do
		{
			// Waits at least one second, then keeps polling each second until no popup is open.
			yield return new WaitForSeconds(1);
		} while (MonoSingleton<PopWindowManager>.Instance._HasPopOpenning);

		ShowSlipStudentAnim();
	}

	void PlayerHandle_ClassroomStartOverlap(PlayerHandle_ClassroomStartOverlapArgs args)
	{
		_Timer = 0;
		// Hand tips show only if the notice played since the last overlap. Resetting the counter
		// means one overlap uses them up.
		if (_ShowHandTipsCountForClick > 0)
		{
			_ShowHandTipsCountForClick = 0;
			ShowClassroomAbilityLevelUpHint();
		}
	}

	void ShowClassroomAbilityLevelUpHint()
	{
		if (MonoSingleton<PopWindowManager>.Instance._HasPopOpenning)
			return;
		if (MonoSingleton<GuideManager>.Instance.IsGuiding)
			return;

		var items = FindObjectsOfType<ClassroomAbility>();
		if (items == null || items.Length <= 0)
		{
			return;
		}
		// Only abilities rendered in the viewport count. Sorting by _ItemID makes the lowest ID
		// win among equal levels, because the loop below needs a strictly lower level to switch.
		items = items.Where(x => x._Render.IsInViewport()).OrderBy(x => x._ItemID).ToArray();
		if (items == null || items.Length <= 0)
		{
			return;
		}
		int targetLv = int.MaxValue;
		ClassroomAbility target = null;
		foreach (var item in items)
		{
			// Level 0 is skipped by lv >= 1, and a level read as int.MaxValue can never be below
			// targetLv. For example, levels 0, 3 and 3 pick the first item at level 3.
			int lv = Singleton<ClassroomAbilityCtrl>.Instance.GetItemState(item._ItemID).lv.ToInt(int.MaxValue);
			if (lv >= 1 && lv < targetLv)
			{
				targetLv = lv;
				target = item;
			}
		}
		if (null != target)
		{
			target._Render.ShowHandtips(4);
		}
	}

	bool CheckIfShow()
    {
		int lvSum = 0;
		// Covers IDs 1001 through 1004. For example, levels 10, 8, 7 and 5 sum to 30, so the
		// notice is hidden.
		for (int i = 1001; i < 1005; i++)
        {
			HangupItemState itemState = Singleton<ClassroomAbilityCtrl>.Instance.GetItemState(i);
			lvSum += itemState.lv.ToInt(0);
        }
		return lvSum < 30;
    }


	void Update()
    {
		if (IsPaused) return;
		_Timer += Time.deltaTime;
		// Counts only while unpaused and restarts from zero after each play, giving one animation
		// per stay period (30 seconds by default).
		if (_Timer >= _ShowNoticeWhenPlayerStay)
		{
			_Timer = 0;
			ShowSlipStudentAnim();
		}
	}

	public void ShowSlipStudentAnim()
	{
		_Animator.Play("Start", 0, 0);
		_ShowHandTipsCountForClick++;
	}
}
