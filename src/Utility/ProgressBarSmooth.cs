/*
 * Shows an integer value read from getters as a bar and time text, refreshed by a once-per-second
 * event. Each refresh tweens linearly over one second from the previously synced value to the new
 * one, so the bar moves smoothly between discrete updates. Play sets the getters and draws at once
 * without a tween. A complete condition, by default a value of 0 or at least the max, skips the
 * tween and fills the bar; default drawing reverses the fill, so a rising value drains the bar.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Utility;
using UnityEngine.UI;

namespace Utility
{
	public class ProgressBarSmooth : MonoBehaviour
	{
		/// <summary>
		/// 进度条
		/// </summary>
		public Image _BarFill;

		/// <summary>
		/// 计时文本
		/// </summary>
		public Text _BarText;

		/// <summary>
		/// 进度条最大值获取器
		/// </summary>
		public Func<int> _BarMax_Getter;
		
		/// <summary>
		/// 进度条当前值获取器
		/// </summary>
		public Func<int> _BarCurrent_Getter;
		
		/// <summary>
		/// 设置文本效果
		/// </summary>
		public Action<Text,float> _BarTextSetter;
		
		/// <summary>
		/// 设置进度条效果
		/// </summary>
		public Action<Image,float> _BarFillSetter;
		
		/// <summary>
		/// 特殊条件满足进度条
		/// </summary>
		public Func<bool> _BarCompleteCondition;
		
		/// <summary>
		/// 进度条完成回调
		/// </summary>
		public Action _BarNoFillSetter;
		
		//---------------
		public bool _Inited { get; private set; }
		private int _SyncTime_BarMax;
		private int _SyncTime_BarCurrent;
		/// <summary>
		/// Value the next tween starts from; equal to the current value after a forced update.
		/// </summary>
		private int _SyncTime_BarCurrent_Last;

		public void Play(Func<int> barCurrent_Getter, Func<int> barMax_Getter)
		{
			_BarCurrent_Getter = barCurrent_Getter;
			_BarMax_Getter = barMax_Getter;
			_Inited = true;

			// The forced update draws directly with no tween, so the bar jumps to the current
			// value.
			UpdateBarStateForce();
		}

		public virtual void OnEnable()
		{
			UpdateBarStateForce();
			EventCentre.AddListener(GameEventType.PerSecond_NoArgs,Persecond);
		}
		
		public virtual void OnDisable()
		{
			EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs,Persecond);
		}

		private void Persecond()
		{
			UpdateBarStateTweening();
		}

		public float _Timer { get; private set; }
		
		private DG.Tweening.Tween _BarMove_Tween;
		
		public void TweenMove(float offsetValue,TweenCallback onComplete)
		{
			//如果ToTween没结束，动画叠加在上面，这里对齐取消
			if (null != _BarMove_Tween)
			{
				// Killing the running tween first keeps two tweens from writing the bar at once.
				_BarMove_Tween.Kill();
			}

			// Tweens from the last synced value by offsetValue over one second, e.g. from 10 with
			// offset -3 down to 7, without changing the synced fields.
			float baseValue = _SyncTime_BarCurrent;
			_BarMove_Tween = DOTween.To(() => baseValue, x =>
			{
				baseValue = x;
				UpdateBar(baseValue);
			}, baseValue + offsetValue, 1f).SetEase(DG.Tweening.Ease.Linear).OnComplete(onComplete);
		}
		
		public void UpdateBarStateTweening()
		{
			if (!_Inited)
				return;
			
			_SyncTime_BarMax = _BarMax_Getter();
			_SyncTime_BarCurrent = _BarCurrent_Getter();
			Debug.Log($"Try sync {_SyncTime_BarCurrent}/{_SyncTime_BarMax}");
			
			// While complete, no tween starts and the last-synced value is not advanced.
			if (false == BarCompleteCondition())
			{
				if (null != _BarMove_Tween)
				{
					_BarMove_Tween.Kill();
				}
				// Example: last sync 40, now 41, so the bar animates from 40 to 41 during the
				// second before the next event.
				_Timer = _SyncTime_BarCurrent_Last;
				_BarMove_Tween = DOTween.To(() => _Timer, x =>
				{
					_Timer = x;
					UpdateBar(_Timer);
				}, _SyncTime_BarCurrent, 1f).SetEase(DG.Tweening.Ease.Linear);
				
				_SyncTime_BarCurrent_Last = _SyncTime_BarCurrent;
			}
		}
		
		private void UpdateBarStateForce()
		{
			if (!_Inited)
				return;
			
			_SyncTime_BarMax = _BarMax_Getter();
			_SyncTime_BarCurrent = _BarCurrent_Getter();
			_SyncTime_BarCurrent_Last = _SyncTime_BarCurrent;
			
			UpdateBar(_SyncTime_BarCurrent);
			// The result is ignored; the call is made for its effect of marking the bar complete.
			BarCompleteCondition();
		}
		
		private bool BarCompleteCondition()
		{
			if (null == _BarCompleteCondition)
			{
				// A missing condition is replaced with the default on the first check.
				_BarCompleteCondition = BarCompleteConditionDefault;
			}

			if (_BarCompleteCondition())
			{
				SetBarCompleted();
				return true;
			}

			return false;
		}
			
		private bool BarCompleteConditionDefault()
		{
			// With max 60, a value of 0 or of 60 and above counts as complete; 1 through 59 do
			// not.
			return _SyncTime_BarCurrent <= 0 || _SyncTime_BarCurrent >= _SyncTime_BarMax;
		}

		private void UpdateBar(float timer)
		{
			if(null != _BarTextSetter)
				_BarTextSetter(_BarText,timer);
			else
				_BarText.text = Mathf.CeilToInt(timer).Second2String_Ch2();
			
			if(null != _BarFillSetter)
				_BarFillSetter(_BarFill,timer);
			else
				_BarFill.fillAmount = GetPercent(timer, true);
		}

		private void SetBarCompleted()
		{
			_BarFill.fillAmount = 1f;
			// Sets current to 1 and last to 0 regardless of the getters; the next sync reloads
			// current from the getter.
			_SyncTime_BarCurrent = 1;
			_SyncTime_BarCurrent_Last = 0;
			_BarNoFillSetter?.Invoke();
		}
		
		public float RevertTimeByMax(float value)
		{
			// Remaining value: max 60 and value 15 give 45, clamped to 0..max.
			return Mathf.Clamp(_SyncTime_BarMax - value, 0, _SyncTime_BarMax);
		}

		public float GetPercent(float value, bool revert)
		{
			// Example: 15 of 60 gives 0.25, or 0.75 with revert.
			var result = Mathf.Clamp(value / _SyncTime_BarMax, 0f, 1f);
			if (revert)
				return 1f - result;
			return result;
		}
	}
}
