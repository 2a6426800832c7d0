// Stand-in for DOTween's Tween, Tweener and Sequence: a timeline with delay, loops and ease that sets its values from the elapsed time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal float elapsedDelay;
        internal float elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        // DOTween's default ease for tweeners.
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true;
        internal bool isRelative;
        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool isComplete;
        internal Sequence parent;
        internal float sequencedAt;
        internal TweenCallback onComplete;

        internal bool isSequenced { get { return parent != null; } }

        // Settings can change only until the tween first runs or joins a sequence.
        internal bool locked { get { return started || parent != null; } }

        internal float fullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        internal bool targetGone { get { return target is UnityEngine.Object o && o == null; } }

        internal abstract void Startup();

        internal abstract void Apply(int loop, float position);

        internal void Update(float deltaTime)
        {
            if (!playing)
            {
                return;
            }
            if (elapsedDelay < delay)
            {
                elapsedDelay += deltaTime;
                if (elapsedDelay < delay)
                {
                    return;
                }
                deltaTime = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            if (targetGone || !Goto(elapsed + deltaTime))
            {
                active = false;
                return;
            }
            if (isComplete)
            {
                playing = false;
                if (autoKill)
                {
                    active = false;
                }
            }
        }

        // Puts the tween at elapsed time (after its delay, over all loops); false when it cannot be applied any more.
        internal bool Goto(float time)
        {
            bool done;
            try
            {
                if (!started)
                {
                    started = true;
                    Startup();
                }
                float full = fullDuration;
                elapsed = Math.Clamp(time, 0f, full);
                done = elapsed >= full;
                int loop = 0;
                float position = 0f;
                if (done)
                {
                    loop = loops - 1;
                    position = duration;
                }
                else if (duration > 0f)
                {
                    loop = (int)(elapsed / duration);
                    position = elapsed - loop * duration;
                }
                Apply(loop, position);
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: a tween could not set its value and was killed: " + e.Message);
                return false;
            }
            bool wasComplete = isComplete;
            isComplete = done;
            if (done && !wasComplete && active)
            {
                Fire(onComplete);
            }
            return true;
        }

        internal void Restart(bool includeDelay, float changeDelayTo)
        {
            if (!active || isSequenced)
            {
                return;
            }
            if (changeDelayTo >= 0f)
            {
                delay = changeDelayTo;
            }
            elapsedDelay = includeDelay ? 0f : delay;
            if (targetGone || !Goto(0f))
            {
                active = false;
                return;
            }
            playing = true;
        }

        // Endless loops never complete.
        internal void Complete()
        {
            if (!active || isSequenced || loops < 0)
            {
                return;
            }
            elapsedDelay = delay;
            if (targetGone || !Goto(fullDuration))
            {
                active = false;
                return;
            }
            playing = false;
            if (autoKill)
            {
                active = false;
            }
        }

        internal void Kill(bool complete)
        {
            if (!active || isSequenced)
            {
                return;
            }
            if (complete)
            {
                Complete();
            }
            active = false;
            playing = false;
        }

        internal static void Fire(TweenCallback callback)
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static float Evaluate(Ease ease, float x)
        {
            const float c1 = 1.70158f;
            const float c3 = c1 + 1f;
            switch (ease)
            {
                case Ease.OutQuad:
                    return 1f - (1f - x) * (1f - x);
                case Ease.OutCubic:
                    return 1f - (1f - x) * (1f - x) * (1f - x);
                case Ease.InOutSine:
                    return -((float)Math.Cos(Math.PI * x) - 1f) / 2f;
                case Ease.InBack:
                    return c3 * x * x * x - c1 * x * x;
                case Ease.OutBack:
                    return 1f + c3 * (x - 1f) * (x - 1f) * (x - 1f) + c1 * (x - 1f) * (x - 1f);
                // Any ease without a case here also plays linear, unlike DOTween, which gives each
                // named ease its own curve.
                default:
                    // Linear, and Flash played as linear.
                    return x;
            }
        }
    }

    public class Tweener : Tween
    {
        private Action<bool> _Startup;
        private Action<float> _Set;

        private Tweener()
        {
        }

        // A tween from the target's value at startup to endValue (to start + endValue when relative).
        internal static Tweener Create<T>(object target, Func<T> get, Action<T> set, T endValue, float duration,
            Func<T, T, T> add, Func<T, T, T> subtract, Func<T, float, T> multiply)
        {
            T start = default;
            T change = default;
            var tweener = new Tweener { target = target, duration = duration };
            tweener._Startup = relative =>
            {
                start = get();
                change = relative ? endValue : subtract(endValue, start);
            };
            tweener._Set = k => set(add(start, multiply(change, k)));
            DOTween.Add(tweener);
            return tweener;
        }

        // A tween whose value is computed from the value at startup and the eased progress (shake, punch, jump).
        internal static Tweener Create<T>(object target, Func<T> get, Action<T> set, Func<T, float, T> valueAt, float duration,
            bool managed = true)
        {
            T start = default;
            var tweener = new Tweener { target = target, duration = duration };
            tweener._Startup = relative => start = get();
            tweener._Set = k => set(valueAt(start, k));
            if (managed)
            {
                DOTween.Add(tweener);
            }
            return tweener;
        }

        internal override void Startup()
        {
            _Startup(isRelative);
        }

        internal override void Apply(int loop, float position)
        {
            float k = duration > 0f ? position / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                k = 1f - k;
            }
            _Set(Evaluate(ease, k));
        }
    }

    public sealed class Sequence : Tween
    {
        private List<Tween> _Items = new List<Tween>();
        private float _LastInsertAt;
        private float _LastPosition;
        private int _LastLoop;

        // A sequence's timeline is linear unless the game sets an ease.
        internal Sequence()
        {
            ease = Ease.Linear;
        }

        // A tween's delay moves its place on the timeline; inside the sequence it neither loops forever nor kills itself.
        internal Sequence Insert(float atPosition, Tween tween)
        {
            if (locked || tween == null || !tween.active || tween.isSequenced)
            {
                return this;
            }
            atPosition += tween.delay;
            _LastInsertAt = atPosition;
            tween.parent = this;
            tween.sequencedAt = atPosition;
            tween.delay = 0f;
            tween.elapsedDelay = 0f;
            tween.autoKill = false;
            if (tween.loops < 0)
            {
                tween.loops = 1;
            }
            duration = Math.Max(duration, atPosition + tween.fullDuration);
            _Items.Add(tween);
            return this;
        }

        internal Sequence Join(Tween tween)
        {
            return Insert(_LastInsertAt, tween);
        }

        internal override void Startup()
        {
            _Items = _Items.OrderBy(t => t.sequencedAt).ToList();
        }

        internal override void Apply(int loop, float position)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                position = duration - position;
            }
            else if (loop > _LastLoop)
            {
                Seek(duration);
            }
            _LastLoop = loop;
            Seek(duration > 0f ? Evaluate(ease, position / duration) * duration : 0f);
        }

        // Sets every nested tween to the timeline position: in order going forward, in reverse order going back. A nested
        // tween whose target is gone is dropped and the rest play on.
        private void Seek(float position)
        {
            bool forward = position >= _LastPosition;
            _LastPosition = position;
            int count = _Items.Count;
            for (int n = 0; n < count; n++)
            {
                Tween tween = _Items[forward ? n : count - 1 - n];
                if (!tween.started && tween.sequencedAt > position)
                {
                    continue;
                }
                if (tween.targetGone || !tween.Goto(position - tween.sequencedAt))
                {
                    tween.active = false;
                }
            }
            _Items.RemoveAll(t => !t.active);
        }
    }
}
