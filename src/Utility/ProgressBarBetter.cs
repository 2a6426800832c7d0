/*
 * A progress bar that moves locally between periodic syncs: getters supply the current and maximum
 * values, Update moves the local timer up or down by scaled delta time, and a repeating timer
 * calls Sync every SyncDelayTime to reload both values. Setters can replace the default text and
 * fill drawing, and a complete condition puts the bar in Complete, firing the callback once per
 * entry into that state. InitGetter must be called before the bar runs; until then Sync keeps the
 * state Null.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Utility
{
    public enum ProgressBarState
    {
        Null,
        Working,
        Complete,
    }
    
    public interface IProgressBarBetter
    {
        void InitSetter(System.Action<Text> setter_Text, System.Action<Image> setter_Fill);
    }
    
    public class ProgressBarBetter : MonoBehaviour, IProgressBarBetter
    {
        public bool _IsLeftToRight = true;
        public float _GrowthTimeScale { get; set; } = 1f;
        [SerializeField]private Image _BarFill;
        [SerializeField]private Text _BarText;
        public ProgressBarState _State { get; private set; }
        
        private System.Func<float> _Getter_CurValue;
        private System.Func<float> _Getter_MaxValue;
        private System.Func<bool> _CompleteCondition;
        private System.Action _OnComplete;
        private System.Action<Text> _Setter_Text;
        private System.Action<Image> _Setter_Fill;
        
        private float _BarMax;
        private float _BarTimer;
        
        /// <summary>
        /// Reset is also the Unity message called when the component is added or reset in the
        /// editor, so it runs there too.
        /// </summary>
        private void Reset()
        {
            _State = ProgressBarState.Null;
            
            _BarMax = 0;
            _BarTimer = 0;
            UpdateBar();
        }
        public void InitGetter(System.Func<float> getter_CurValue,System.Func<float> getter_MaxValue)
        {
            _Getter_CurValue = getter_CurValue;
            _Getter_MaxValue = getter_MaxValue;
            // Clears the old values and pulls fresh ones at once, so the bar does not wait for the
            // first repeating sync.
            Reset();
            Sync();
        }

        public void InitCompleteHandle(System.Func<bool> completeCondition,System.Action onComplete)
        {
            // A null condition becomes one that is never met.
            _CompleteCondition = completeCondition ?? (() => false);
            _OnComplete = onComplete;
        }

        public void InitSetter(System.Action<Text> setter_Text,System.Action<Image> setter_Fill)
        {
            _Setter_Text = setter_Text;
            _Setter_Fill = setter_Fill;
        }

        public bool IsReady()
        {
            // Both getters are required; setters and the complete handle are optional.
            return null != _Getter_CurValue && null != _Getter_MaxValue;
        }

        private void UpdateBar()
        {
            // A custom setter replaces the default drawing, which shows the raw timer value as
            // text and the clamped timer/max ratio as fill.
            if(null != _Setter_Text)
                _Setter_Text?.Invoke(_BarText);
            else
                SetText($"{_BarTimer}");

            if (null != _Setter_Fill)
                _Setter_Fill?.Invoke(_BarFill);
            else
                SetFill(GetTimerPercent());
        }

        public void Sync()
        {
            if (!IsReady())
            {
                _State = ProgressBarState.Null; 
                return;
            }
            
            //获取最大最小值
            _BarMax = _Getter_MaxValue();

            _BarTimer = _Getter_CurValue();

            // Completion is tested only here, on each sync; between syncs Update keeps moving the
            // timer without testing it.
            if (_CompleteCondition?.Invoke() ?? false)
            {
                UpdateBar();
                // The state guard makes _OnComplete fire once per entry into Complete, even though
                // Sync repeats.
                if (_State != ProgressBarState.Complete)
                {
                    _State = ProgressBarState.Complete;
                    _OnComplete?.Invoke();
                }
            }
            else
            {
                // The bar leaves Complete as soon as a sync finds the condition false.
                _State = ProgressBarState.Working;
            }
        }

        /// <summary>
        /// Example: timer 30 of max 120 gives 0.25, or 0.75 with revert.
        /// </summary>
        public float GetTimerPercent(bool revert = false)
        {
            if(revert)
                return 1f - Mathf.Clamp(_BarTimer / _BarMax, 0f, 1f);
            return Mathf.Clamp(_BarTimer / _BarMax, 0f, 1f);
        }

        public float GetTimer(bool revert = false)
        {
            if (revert)
                return _BarMax - _BarTimer;
            return _BarTimer;
        }

        private string GetKey()
        {
            // The key ties the repeating timer to this GameObject, so OnDisable stops the same
            // timer OnEnable started.
            return $"KEY_PROGRESSBAR_LOOPCHECK_{this.gameObject.GetHashCode()}";
        }
        
        public const int SyncDelayTime = 3; //同步时间

        protected virtual void OnEnable()
        {
            TimerManager.Instance.AddTimerRepeat(GetKey(), SyncDelayTime,Sync);
        }
        
        protected virtual void OnDisable()
        {
            TimerManager.Instance.BreakTimer(GetKey());
        }

        // Update is called once per frame
        protected virtual void Update()
        {
            // Only Working moves the timer; Null and Complete hold it until the next sync.
            if (_State == ProgressBarState.Working)
            {
                if(_IsLeftToRight)
                    _BarTimer += Time.deltaTime * _GrowthTimeScale;
                else
                    _BarTimer -= Time.deltaTime * _GrowthTimeScale;

                UpdateBar();
            }
        }

        public void SetText(string text)
        {
            _BarText.text = text;
        }

        public void SetFill(float fill)
        {
            _BarFill.fillAmount = fill;
        }
    }
}
