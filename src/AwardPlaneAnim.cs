/*
 * Moves a UI plane with CoroutineManager coroutines keyed by this object's hash code plus a
 * suffix. Play removes any hide coroutine, activates the object, puts it at the in/out point and
 * loops toward random points in _MoveZone. Hide removes the move coroutine and either deactivates
 * at once or first flies to the in/out point, then runs the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AwardPlaneAnim : GameBase
{
	public RectTransform _MoveZone;
	public RectTransform _InOutPos;
	RectTransform _Plane { get { return GetComponent<RectTransform>(); } }
	float _MoveSpeed = 3;
	Vector3 _Desination;
	float _CheckRadius { get; } = 1;

	public bool _IsActive { get { return gameObject.activeSelf; } }
	protected override void OnAwake()
	{
		Hide(false);
	}
	public void Play()
	{
		CoroutineManager.Instance.RemoveCoroutine(GetHashCode() + "HideSchedule");
		CoroutineManager.Instance.AddCoroutine(GetHashCode() + "MoveSchedule", MoveSchedule());
	}
	public void Hide(bool flyOut, Action callBack = null)
	{
		CoroutineManager.Instance.RemoveCoroutine(GetHashCode() + "MoveSchedule");
		CoroutineManager.Instance.AddCoroutine(GetHashCode() + "HideSchedule", HideSchedule(flyOut, callBack));
	}

	IEnumerator WaitforMoveToDestin(int loopMax = 100)
	{
		// Ends within _CheckRadius of the target or when the step budget runs out. The
		// pre-decrement allows loopMax-1 steps, for example 99 for the default of 100, so a plane
		// circling the target still exits.
		while (Vector2.Distance(_Plane.anchoredPosition, _Desination) > _CheckRadius && --loopMax > 0)
		{
			//飞机移动过程中动态转向
			Vector3 preDir = _Plane.transform.up;
			// The heading turns only slightly toward the target each step, with a lerp factor of
			// 0.01 times the frame delta. The position advances by _MoveSpeed along the previous
			// heading, so the plane sweeps in curves.
			Vector3 newDir = Vector3.Lerp(preDir, _Desination - (Vector3)_Plane.anchoredPosition, 0.01f * Time.deltaTime);
			newDir.z = 0;
			Debug.DrawLine(_Plane.transform.position, _Plane.transform.position + newDir, Color.red, 1);
			_Plane.transform.up = newDir.normalized;
			//后向添加移动向量
			_Plane.anchoredPosition += (Vector2)(preDir * _MoveSpeed);
			yield return new WaitForFixedUpdate();
		}
	}
	IEnumerator HideSchedule(bool flyOut, Action callBack)
	{
		if (flyOut)
		{
			_Desination = _InOutPos.anchoredPosition;
			yield return WaitforMoveToDestin(300);
		}
		if (gameObject.activeSelf)
			gameObject.SetActive(false);
		callBack?.Invoke();
		yield break;
	}
	IEnumerator MoveSchedule()
	{
		gameObject.SetActive(true);
		_Desination = _InOutPos.anchoredPosition;
		_Plane.anchoredPosition = _Desination;
		while (true)
		{
			yield return WaitforMoveToDestin();
			yield return new WaitForEndOfFrame();
			NextRandPoint();
		}
	}
	void NextRandPoint()
	{
		var rad = _MoveZone.GetRandomWorldPoint();
		// The random world point is converted before it becomes the next destination that
		// WaitforMoveToDestin compares with anchoredPosition.
		_Desination = UIRoot.InvertPos(rad);
	}
}
