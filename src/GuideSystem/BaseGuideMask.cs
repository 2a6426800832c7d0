/*
 * Base for the guide overlay that GuideManager drives. Subclasses show the mask, focus a guide
 * point and report fading, and the optional skip button calls PassGuide.
 */
namespace GuideSystem
{
    using UnityEngine;
    using UnityEngine.UI;

    public abstract class BaseGuideMask : MonoBehaviour
    {
        public bool isFading { get; protected set; }
        public UIButton passGuide;
        public int _HightLightOrderLayer;
        public abstract void ToggleEnable(bool visible);
        public abstract void SetTarget(BaseGuidePoint target);

        protected virtual void Awake()
        {
            if (passGuide)
                passGuide.onClick.AddListener(GuideManager.Instance.PassGuide);
        }
    }
}
