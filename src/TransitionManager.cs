using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Screen transition between areas: a full-screen mask fades in, the area changes under it, then
/// it fades out.
/// </summary>
public class TransitionManager : MonoBehaviour
{
    /// <summary>
    /// The full-screen mask; it also blocks taps while it shows.
    /// </summary>
    public Image _Mask;

    /// <summary>
    /// Seconds of each fade.
    /// </summary>
    public float _FadeSeconds = 0.3f;

    public FadeTransition _transition { get; private set; }

    public void Init()
    {
        _transition = new FadeTransition(_Mask, _FadeSeconds);
    }

    public class FadeTransition
    {
        private Image _Mask;
        private float _FadeSeconds;
        private Tweener _Tween;

        public FadeTransition(Image mask, float fadeSeconds)
        {
            _Mask = mask;
            _FadeSeconds = fadeSeconds;
            SetAlpha(0);
            _Mask.gameObject.SetActive(false);
        }

        /// <summary>
        /// Fades the mask in; onCovered runs once it covers the screen.
        /// </summary>
        public void InScene(UnityAction onCovered)
        {
            _Mask.gameObject.SetActive(true);
            Fade(1, () =>
            {
                if (null != onCovered)
                {
                    onCovered();
                }
            });
        }

        /// <summary>
        /// Fades the mask out; onDone runs once the screen is clear.
        /// </summary>
        public void OutScene(UnityAction onDone)
        {
            Fade(0, () =>
            {
                _Mask.gameObject.SetActive(false);
                if (null != onDone)
                {
                    onDone();
                }
            });
        }

        private void Fade(float alpha, TweenCallback onComplete)
        {
            if (null != _Tween)
            {
                _Tween.Kill();
            }
            _Tween = DOTween.To(() => _Mask.color.a, SetAlpha, alpha, _FadeSeconds).OnComplete(onComplete);
        }

        private void SetAlpha(float alpha)
        {
            var color = _Mask.color;
            color.a = alpha;
            _Mask.color = color;
        }
    }
}
