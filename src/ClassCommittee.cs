/*
 * Walks the class committee character between two anchored points while the patrol time in player
 * data is above zero, cycling move, look and stand poses. It counts that time down on each
 * unpaused frame. PatrolStart places it at the right end, starts the pose coroutine under
 * KEY_NAME, cancels any pending finish timer and broadcasts the start. When time runs out,
 * PatrolFinish shows display 2. One second later it clears the static patrol flag, broadcasts the
 * finish and returns to display 0. Update both restarts the patrol when time appears and advances
 * it.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

public class ClassCommittee : GameBase
{
	public const string KEY_NAME = "ClassCommittee";
	public const string TIMEOUT_KEY_NAME = "ClassCommitteeTimeOut";

	/// <summary>
	/// 班委是否正在出去巡路
	/// </summary>
	public static bool IsClassCommitteePatroling { get; private set; } = false;

	enum PatrolState
	{
		Move,
		Look1,
		Look2,
		Stand,
	}

	/// <summary>
	/// The patrol runs along y = -284 between x = -355 and 355.
	/// </summary>
	private Vector2 patrolLeft = new Vector2(-355, -284);
	private Vector2 patrolRight = new Vector2(355, -284);
	private float moveSpeed = 2;
	public DisplayChildSwitchTool walkStateSheet;
	public DisplayChildSwitchTool toggleState;

	private PatrolState currentState;
	private Vector2 currentPatrolDestination;

	public float TimeRemain { get { return Singleton<LocalDataCtrl>.Instance._PlayerData._ClassCommitteePatrolTimeRemain; } set { Singleton<LocalDataCtrl>.Instance._PlayerData._ClassCommitteePatrolTimeRemain = value; } }
	public bool IsActive { get; private set; }

	RectTransform m_rt;

	protected override void OnAwake()
	{
		Init();
		toggleState.Display(0);
	}

	private void Init()
	{
		m_rt = GetComponent<RectTransform>();
	}
	protected override void OnEnable()
	{
		base.OnEnable();
		EventCentre.AddListener(GameEventType.OnAddCmTime_NoArgs, OnAddCmTime);
        EventCentre.AddListener<OnClasscommitteeEternalActiveChangedArgs>(GameEventType.OnClasscommitteeEternalActiveChanged, OnClasscommitteeEternalActiveChanged);

        SetPause(false);
		PatrolStart();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		SetPause(true);
		EventCentre.RemoveListener(GameEventType.OnAddCmTime_NoArgs, OnAddCmTime);
        EventCentre.RemoveListener<OnClasscommitteeEternalActiveChangedArgs>(GameEventType.OnClasscommitteeEternalActiveChanged, OnClasscommitteeEternalActiveChanged);
    }

	private void OnClasscommitteeEternalActiveChanged(OnClasscommitteeEternalActiveChangedArgs args)
    {
	}

	void OnAddCmTime() { }


	/// <summary>
	/// 班委开始工作
	/// </summary>
	public void PatrolStart()
	{
		// These guards make the per-frame call from Update cheap. An active patrol, or no
		// remaining time, leaves everything untouched.
		if (IsActive) return;
		if (TimeRemain <= 0) return;

		currentPatrolDestination = patrolRight;
		m_rt.anchoredPosition = currentPatrolDestination;
		currentState = PatrolState.Move;
		CoroutineManager.Instance.RemoveCoroutine(KEY_NAME);
		CoroutineManager.Instance.AddCoroutine(KEY_NAME, PatrolBehaviour());
		// Breaking the timeout timer keeps a finish scheduled by PatrolFinish from clearing
		// IsClassCommitteePatroling after a new patrol has begun.
		MonoSingleton<TimerManager>.Instance.BreakTimer(TIMEOUT_KEY_NAME);
		IsActive = true;
		IsClassCommitteePatroling = true;
		EventCentre.Broadcast(GameEventType.OnPatrolStart_NoArgs);
	}


	/// <summary>
	/// 班委帕特罗工作行为
	/// </summary>
	/// <returns></returns>
	IEnumerator PatrolBehaviour()
	{
		toggleState.Display(1);
		int childCount = transform.childCount;
		while (true)
		{
			currentState = PatrolState.Move;
			// The int Random.Range excludes its upper bound, so moving lasts 3 or 4 seconds and
			// standing lasts 1 or 2. With the two 1-second looks, one cycle takes 6 to 8 seconds.
			yield return new WaitForSeconds(Random.Range(3, 5));

			currentState = PatrolState.Look1;
			yield return new WaitForSeconds(1);

			currentState = PatrolState.Look2;
			yield return new WaitForSeconds(1);

			currentState = PatrolState.Stand;
			yield return new WaitForSeconds(Random.Range(1, 3));
		}
	}

	private void UpdateState()
	{
		// The pose shown is the enum's integer value, from Move as 0 to Stand as 3.
		walkStateSheet.Display((int)currentState);

		switch (currentState)
		{
			case PatrolState.Move:
				// MoveTowards advances at most moveSpeed (2) units per frame, so walking speed
				// follows the frame rate.
				m_rt.anchoredPosition = Vector2.MoveTowards(m_rt.anchoredPosition, currentPatrolDestination, moveSpeed);
				break;
			case PatrolState.Look1:
				break;
			case PatrolState.Look2:
				break;
			case PatrolState.Stand:
				break;
		}

		// Reaching either end swaps the destination and flips the horizontal scale. The scale is
		// -1 while heading right and 1 while heading left.
		if (m_rt.anchoredPosition.x <= patrolLeft.x)
		{
			currentPatrolDestination = patrolRight;
			transform.localScale = new Vector3(-1, 1, 1);
		}

		if (m_rt.anchoredPosition.x >= patrolRight.x)
		{
			currentPatrolDestination = patrolLeft;
			transform.localScale = new Vector3(1, 1, 1);
		}
	}

	void PatrolFinish()
	{
		if (!IsActive) return;
		IsActive = false;
		toggleState.Display(2);
		MonoSingleton<TimerManager>.Instance.AddTimer(TIMEOUT_KEY_NAME, 1, () =>
		{
			IsClassCommitteePatroling = false;
			EventCentre.Broadcast(GameEventType.OnPatrolFinish_NoArgs);
			toggleState.Display(0);
		});

	}

	private void Update()
	{
		// 如果TimeRemain 大于0 说明有数据进来了
		if (TimeRemain > 0)
		{
			PatrolStart();
		}

		// TimeRemain writes straight into player data. Pausing stops the countdown but not the
		// walking done in UpdateState.
		if (IsActive)
		{
			UpdateState();
			if (!IsPaused)
			{
				TimeRemain -= Time.deltaTime;
			}
			if (TimeRemain <= 0)
			{
				// Clamping stores 0 instead of a small overshoot such as -0.02. Because
				// PatrolFinish clears IsActive, this branch runs only once per patrol.
				TimeRemain = 0;
				PatrolFinish();
			}
		}
	}

	protected override void OnPauseToggle(bool pause)
	{
		base.OnPauseToggle(pause);
	}
}
