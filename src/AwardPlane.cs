/*
 * Runs a timed bonus plane as a state machine driven by Update. In CD, a 60-second appear timer
 * counts down, and then the plane flies for up to 30 seconds, unless today's use count has reached
 * 6, which parks it in Null. A click while Flying or FlyOut opens the bonus popup. Closing the
 * popup records a use and starts FlyOut, whose hide callback resets the timer and returns to CD.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public enum PlaneState
{
	Null,
	Flying,
	CD,
	FlyOut
}
/// <summary>
/// *限时飞行拿奖励
/// </summary>
public class AwardPlane : GameBase
{
	public AwardPlaneAnim _PlaneAnim;
	public UIButton _Plane;
	public const float MaxApearTime = 60f;

	public PlaneState _PlaneState { get; private set; }
	public const int MaxLifeTime = 30;
	float _Life = MaxLifeTime;
	float _AppearTimer = MaxApearTime;
	public int _LimitTime { get { return 6; } }
	public DailyPlane _DailyPlane { get { return Singleton<LocalDataCtrl>.Instance._DailyDatas._DailyPlane; } }

	protected override void OnAwake()
	{
		_PlaneState = PlaneState.CD;
	}
	//入出事件
	protected override void OnEnable()
	{
		base.OnEnable();
		_Plane.onClick.AddListener(OnClickPlane);
	}
	protected override void OnDisable()
	{
		base.OnDisable();
		_Plane.onClick.RemoveListener(OnClickPlane);
	}
	void OnClickPlane()
	{
		_PlaneAnim.Hide(false);
		DoClick();
	}
	void DoClick()
	{
		// Null and CD ignore clicks, and FlyOut still gets through.
		if (_PlaneState == PlaneState.Null || _PlaneState == PlaneState.CD)
			return;
		var award = MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_PlaneBonus>(PopWindowName.Pop_PlaneBonus);
		award.onCloseDoOnce.AddListener(() =>
		{
			_DailyPlane.AddUseTime();
			PlaneIntoCD();
		});
	}
	//飞机
	void PlaneIntoCD()
	{
		_PlaneState = PlaneState.FlyOut;
		_PlaneAnim.Hide(true, () =>
		{
			_AppearTimer = MaxApearTime;
			_PlaneState = PlaneState.CD;
		});
	}
	void PlaneActive()
	{
		if (_DailyPlane._UsedTime >= _LimitTime)
		{
			_PlaneState = PlaneState.Null;
			return;
		}
		_Life = MaxLifeTime;
		_PlaneAnim.Play();
		_PlaneState = PlaneState.Flying;
	}
	void Update()
	{
		switch (this._PlaneState)
		{
			case PlaneState.Null:
				break;
			case PlaneState.Flying:
				_Life -= Time.deltaTime;
				if (_Life <= 0)
				{
					PlaneIntoCD();
				}
				break;
			case PlaneState.CD:
				_AppearTimer -= Time.deltaTime;
				if (_AppearTimer <= 0)
				{
					PlaneActive();
				}
				break;
		}
	}
}
