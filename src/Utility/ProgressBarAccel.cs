/*
 * Counts a timer up toward a maximum using unscaled time, stretched so that the full span takes
 * scaledMaxTime real seconds, and redraws text and fill through replaceable handlers when the
 * rounded value changes. On reaching the maximum it resets to zero, stops and invokes _OnComplete.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Utility
{
	public class ProgressBarAccel : MonoBehaviour
	{
		public Text _CDText;
		public Image _CDFill;

		public bool _IsStart { get; private set; }

		public float _CDTimer { get; private set; }

		public float _TimeScale { get; private set; }

		public float _MaxTime { get; private set; }

		public int _CDTimer_Int { get; private set; }

		public System.Action<Text> _SetTextHandle;

		public System.Action<Image> _SetImageHandle;

		public System.Action _OnComplete;

		/// <summary>
		/// 表示设计成maxTime秒为满，实际maxTime秒又scaledMaxTime
		/// </summary>
		public void ProgressStart(float currentTime, float maxTime, float duration)
		{
			this.ProgressStart(currentTime, maxTime, duration,null,null);
		}
		
		public void ProgressStart(float currentTime, float maxTime, float scaledMaxTime, System.Action<Text> handleText, System.Action<Image> handleImage)
		{
			_IsStart = true;
			// Example: maxTime 60 and scaledMaxTime 30 give a scale of 2, so the bar gains 2 units
			// per real second; currentTime is converted to bar units by the same factor.
			_TimeScale = maxTime / scaledMaxTime;
			_CDTimer = currentTime * _TimeScale;
			_MaxTime = maxTime;

			if (null == handleText)
			{
				handleText =
					delegate(Text t)
					{
						t.text = F2I(_CDTimer).ToMinSecond();
					};
			}
			_SetTextHandle = handleText;

			if (null == handleImage)
			{
				handleImage = delegate(Image img)
					{ img.fillAmount = GetPercent(); };
			}
			_SetImageHandle = handleImage;

			// Draws once immediately so the bar is correct before the first Update.
			OnProgressUpdate();
		}

		public float GetPercent()
		{
			return Mathf.Clamp(_CDTimer / _MaxTime, 0f, 1f);//返回 0与 1之间的数
		}

		public void ProgressStop()
		{
			_IsStart = false;
		}

		private int F2I(float f)
		{
			return Mathf.RoundToInt(f);
		}

		private void UpdateProgress()
		{
			if (!_IsStart)
				return;
			
			_CDTimer += Time.unscaledDeltaTime * _TimeScale;

			// Redraws only when the rounded value changes, so handlers run about once per bar unit
			// rather than every frame.
			if (F2I(_CDTimer) != _CDTimer_Int)
			{
				_CDTimer_Int =F2I(_CDTimer);
				OnProgressUpdate();
			}
			if (_CDTimer >= _MaxTime)
			{
				//确保结束条件
				_CDTimer = 0f;
				_IsStart = false;
				OnFinishProgress();
			}
		}

		private void OnProgressUpdate()
		{
			_SetTextHandle(_CDText);
			_SetImageHandle(_CDFill);
		}

		private void OnFinishProgress()
		{
			_OnComplete?.Invoke();
		}

		private void Update()
		{
			UpdateProgress();
		}
	}
}
