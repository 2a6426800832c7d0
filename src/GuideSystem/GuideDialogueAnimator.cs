using System;
using UnityEngine;

namespace GuideSystem
{
    /// <summary>
    /// A guide step that shows a dialogue; a tap anywhere moves on. _OnStart returning false skips
    /// the step.
    /// </summary>
    public class GuideDialogueAnimator : BaseGuidePoint
    {
        public Func<bool> _OnStart;

        bool _WaitTap;

        public override void OnStartGuide()
        {
            base.OnStartGuide();
            _WaitTap = _OnStart == null || _OnStart();
            if (!_WaitTap)
            {
                Next();
            }
        }

        public override void OnLeaveForNextGuide()
        {
            _WaitTap = false;
            base.OnLeaveForNextGuide();
        }

        void Update()
        {
            if (_WaitTap && Input.GetMouseButtonDown(0))
            {
                _WaitTap = false;
                Next();
            }
        }
    }
}
