using System;
using UnityEngine;

namespace GuideSystem
{
    /// <summary>
    /// A guide step that waits for a tap on its button, which is set by the view that owns it.
    /// </summary>
    public class GuidePoint : BaseGuidePoint
    {
        public UIButton _Button;

        public Action onStart;
        public Action onComplete;

        /// <summary>
        /// Gives the enabled step of the group at that order its button, and lights up the target.
        /// </summary>
        public static void SetGuide(GuideGroupID groupID, int order, UIButton button, RectTransform hightLight)
        {
            foreach (var point in FindGroup(groupID))
            {
                if (point._order == order && point is GuidePoint guidePoint)
                {
                    guidePoint._Button = button;
                    guidePoint.AddHightLightToPreset(hightLight);
                }
            }
        }

        public override void OnStartGuide()
        {
            base.OnStartGuide();
            if (_Button != null)
            {
                _Button.onClick.AddListener(Next);
            }
            onStart?.Invoke();
        }

        public override void OnLeaveForNextGuide()
        {
            if (_Button != null)
            {
                _Button.onClick.RemoveListener(Next);
            }
            base.OnLeaveForNextGuide();
            onComplete?.Invoke();
        }
    }
}
