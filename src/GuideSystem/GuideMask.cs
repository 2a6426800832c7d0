using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace GuideSystem
{
    /// <summary>
    /// The guide's mask over the whole screen: a dark layer that fades in while a guide runs and
    /// takes the taps that miss the lit controls, and a frame on the running point.
    /// </summary>
    public class GuideMask : BaseGuideMask
    {
        public Image _Dim;
        public RectTransform _Focus;
        public float _DimAlpha = 0.6f;
        public float _FadeTime = 0.3f;

        private Tweener _Fade;

        public override void ToggleEnable(bool visible)
        {
            // Drawn above every window and pop-up while it shows.
            transform.SetAsLastSibling();
            _Fade?.Kill();
            _Dim.gameObject.SetActive(true);
            _Focus.gameObject.SetActive(false);
            isFading = true;
            _Fade = DOTween.To(() => _Dim.color.a, SetDimAlpha, visible ? _DimAlpha : 0f, _FadeTime).OnComplete(() =>
            {
                isFading = false;
                _Dim.gameObject.SetActive(visible);
            });
        }

        public override void SetTarget(BaseGuidePoint target)
        {
            var rect = target.transform as RectTransform;
            _Focus.gameObject.SetActive(true);
            _Focus.position = target.transform.position;
            if (rect != null)
            {
                _Focus.sizeDelta = rect.sizeDelta;
            }
        }

        private void SetDimAlpha(float alpha)
        {
            Color color = _Dim.color;
            color.a = alpha;
            _Dim.color = color;
        }
    }
}
