/*
 * Shows hand-pointer click hints one at a time from a queue. Each frame, when no tip is showing,
 * the front click tip is resolved to a Transform, either directly or by finding a GameObject with
 * its name. If a target is found, UIRoot shows the hand at that position and a timer hides it
 * after the tip's duration. A tip whose target cannot be found stays at the front and is retried
 * every frame. A mouse press while a tip is showing schedules an immediate hide.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace GuideSystem
{
    #region HandTipInfo

    public abstract class HandTipInfo
    {

    }
    public class ClickHandTipInfo : HandTipInfo
    {
        public Transform _ClickTarget { get; private set; }
        public string _ClickTargetName;
        public float _Duration {get; private set; }
        private const float _DefaultDuration = 2f;

        public ClickHandTipInfo(Transform clickTarget, float duration = _DefaultDuration)
        {
            _ClickTarget = clickTarget;
            _ClickTargetName = (_ClickTarget)?.name;
            // Negative durations are clamped to zero.
            _Duration = Mathf.Max(0f, duration);
        }

        /// <summary>
        /// The target is looked up by name only when the tip is shown, so it may name an object
        /// that does not exist yet.
        /// </summary>
        public ClickHandTipInfo(string clickTarget, float duration = _DefaultDuration)
        {
            _ClickTargetName = clickTarget;
            _Duration = Mathf.Max(0f, duration);
        }


    }
    #endregion



    public class HandTipCtrl : BaseCtrl<HandTipCtrl>
    {
        private Queue<HandTipInfo> _CurrentTips = new Queue<HandTipInfo>();

        private HandTipInfo _Excuting = null;
        #region LifeCycle
        protected override void Initialize()
        {
        }

        protected override void OnGameStart()
        {
            // Update is driven by the per-frame event, registered only once the game starts.
            EventCentre.AddListener(GameEventType.PerFrame_NoArgs, Update);
        }

        private void Update()
        {

            // 尝试执行一次引导
            if (_Excuting == null && _CurrentTips.Count > 0)
            {
                // Only click tips are shown; other HandTipInfo kinds at the front stay queued.
                if (_CurrentTips.Peek() is ClickHandTipInfo clickTip)
                {
                    if (ShowHandTipClick(clickTip))
                    {
                        _CurrentTips.Dequeue();
                    }
                }
            }

            // 任意点击 就隐藏当前引导
            if (_Excuting != null)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    DelayHideExcutingTips();
                }
            }
        }

        #endregion
       

        public void AddTip(HandTipInfo info)
        {
            _CurrentTips.Enqueue(info);
        }

        public void AddClickTip(ClickHandTipInfo info)
        {
            _CurrentTips.Enqueue(info);
        }
        #region Runtime
        public bool ShowHandTipClick(ClickHandTipInfo info)
        {
            var target = info._ClickTarget;
            if (null == target)
            {
                var go = GameObject.Find(info._ClickTargetName);
                if (null != go)
                {
                    target = go.transform;
                }
            }


            // Returning false keeps the tip queued for another attempt next frame.
            if (null == target)
            {
                return false;
            }
           
            UIRoot.Instance.ShowHandTipClick(target.position, info._Duration);


            _Excuting = info;
            DelayHideExcutingTips(info._Duration);

            return true;
        }

        private void DelayHideExcutingTips(float delay = 0)
        {
            // Clearing _Excuting in the callback lets Update show the next queued tip.
            TimerManager.Instance.AddTimer("HandTipCtrl_DelayClearExcuting", delay, () =>
            {
                _Excuting = null;
                UIRoot.Instance.HideHandTip();
            });
        }
        #endregion
    }
}
