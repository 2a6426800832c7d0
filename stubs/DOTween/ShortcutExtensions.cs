// Stand-in for DOTween's shortcuts (ShortcutExtensions, DOTweenModuleUI, ShortcutExtensionsTMPText): tweens on a Transform, RectTransform, Text or TMP text.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Builds tweens on a Transform, RectTransform, Text or TMP text by handing a getter and a
    /// setter to Tweener.Create. Tweens supplies the add, subtract and scale steps for each value
    /// type, while jump, punch and shake pass their own curve of the start value and the progress
    /// k.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweens.To(target, () => target.position, x => target.position = x, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Tweens.To(target, () => target.position.x, x =>
            {
                Vector3 position = target.position;
                position.x = x;
                target.position = position;
            }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweens.To(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        }

        // Moves straight to endValue while hopping numJumps times, each arc jumpPower high.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            numJumps = Math.Max(1, numJumps);
            Tweener move = Tweener.Create(target, () => target.position, x => target.position = x, (start, k) =>
            {
                float hop = k * numJumps - (float)Math.Floor(k * numJumps);
                return start + (endValue - start) * k + new Vector3(0f, jumpPower * 4f * hop * (1f - hop), 0f);
            }, duration, false);
            move.ease = Ease.Linear;
            Sequence sequence = DOTween.Sequence();
            sequence.target = target;
            return sequence.Append(move);
        }

        // Swings the scale towards punch and back, smaller each time, ending at the start scale.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            int swings = Math.Max(2, (int)(vibrato * duration));
            return Tweener.Create(target, () => target.localScale, x => target.localScale = x, (start, k) =>
            {
                float wave = (float)Math.Sin(Math.PI * swings * k) * (1f - k);
                return start + punch * (wave < 0f ? wave * elasticity : wave);
            }, duration);
        }

        // Kills the tweens started on this target (not those inside sequences); complete first sends them to their end.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return Tweens.To(target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return Tweens.To(target, () => target.anchoredPosition.x,
                x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return Tweens.To(target, () => target.anchoredPosition.y,
                y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
        }

        // Shakes back and forth along strength, fading out and ending where it started (randomness is not simulated).
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, Vector2 strength, int vibrato = 10,
            float randomness = 90f)
        {
            int swings = Math.Max(2, (int)(vibrato * duration));
            return Tweener.Create(target, () => target.anchoredPosition, x => target.anchoredPosition = x,
                (start, k) => start + strength * ((float)Math.Sin(Math.PI * swings * k) * (1f - k)), duration);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return Tweens.To(target, () => target.color, x => target.color = x, endValue, duration);
        }
    }

    public static class ShortcutExtensionsTMPText
    {
        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            return Tweens.To(target, () => target.color.a, a =>
            {
                Color color = target.color;
                color.a = a;
                target.color = color;
            }, endValue, duration);
        }
    }

    // The value arithmetic each kind of tween needs.
    internal static class Tweens
    {
        internal static Tweener To(object target, Func<float> get, Action<float> set, float endValue, float duration)
        {
            return Tweener.Create(target, get, set, endValue, duration, (a, b) => a + b, (a, b) => a - b, (a, k) => a * k);
        }

        internal static Tweener To(object target, Func<Vector2> get, Action<Vector2> set, Vector2 endValue, float duration)
        {
            return Tweener.Create(target, get, set, endValue, duration, (a, b) => a + b, (a, b) => a - b, (a, k) => a * k);
        }

        internal static Tweener To(object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
        {
            return Tweener.Create(target, get, set, endValue, duration, (a, b) => a + b, (a, b) => a - b, (a, k) => a * k);
        }

        internal static Tweener To(object target, Func<Color> get, Action<Color> set, Color endValue, float duration)
        {
            return Tweener.Create(target, get, set, endValue, duration,
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a),
                (a, b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a),
                (a, k) => new Color(a.r * k, a.g * k, a.b * k, a.a * k));
        }
    }
}
