// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions: the chained settings and the controls the game calls on a tween.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null && t.active && !t.isSequenced)
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        // Loops of 0 play once; -1 loops until killed.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t != null && t.active && !t.locked)
            {
                t.loops = loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
            {
                t.ease = ease;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active && !t.locked)
            {
                t.delay = delay;
            }
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null && t.active && !t.locked)
            {
                t.isRelative = isRelative;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            return s.active ? s.Insert(s.duration, t) : s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            return s.active ? s.Join(t) : s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            return s.active ? s.Insert(atPosition, t) : s;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.isSequenced)
            {
                t.playing = false;
            }
            return t;
        }

        // Back to the start values (and the delay, if included), then plays.
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            t?.Restart(includeDelay, changeDelayTo);
        }

        // Jumps to the end values and fires OnComplete; no effect on endless loops.
        public static void Complete(this Tween t)
        {
            t?.Complete();
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            t?.Kill(complete);
        }

        // Yielded in a coroutine: waits until the tween completes or is killed.
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            // DOTween itself returns a YieldInstruction from a coroutine it starts, and null (with
            // a warning) for a tween that is no longer active. Here such a tween still gets an
            // instruction, and that instruction stops waiting at its first check because
            // keepWaiting is false.
            return new WaitForTweenCompletion(t);
        }

        private sealed class WaitForTweenCompletion : CustomYieldInstruction
        {
            private readonly Tween _Tween;

            public WaitForTweenCompletion(Tween tween)
            {
                _Tween = tween;
            }

            public override bool keepWaiting
            {
                get { return _Tween.active && !_Tween.isComplete; }
            }
        }
    }
}
