// Stand-in for DOTween's manager (DG.Tweening.DOTween): creates tweens and advances them once a frame with the stand-in engine's player loop.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps a list of tweens, plays each one at once, and every frame advances those outside
    /// sequences by Time.deltaTime.
    /// </summary>
    public delegate void TweenCallback();

    /// <summary>
    /// Only some of DOTween's eases, with no Unset, so the numbers differ from DOTween's.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        OutCubic,
        InOutSine,
        InBack,
        OutBack,
        Flash
    }

    /// <summary>
    /// DOTween also has Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public static class DOTween
    {
        private static readonly List<Tween> _Tweens = new List<Tween>();
        private static bool _Hooked;

        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
        {
            _Tweens.Capacity = Math.Max(_Tweens.Count, tweenersCapacity + sequencesCapacity);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Tweens.To(null, () => getter(), x => setter(x), endValue, duration);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Tweener.Create(null, () => getter(), x => setter(x), endValue, duration,
                (a, b) => a + b, (a, b) => a - b, (a, k) => (int)Math.Round(a * k));
        }

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            Add(sequence);
            return sequence;
        }

        // Every new tween plays at once; the first one hooks the manager into the player loop. A reset of the loop
        // drops every tween.
        internal static void Add(Tween tween)
        {
            if (!_Hooked)
            {
                EngineLoop.OnUpdate += Update;
                EngineLoop.OnReset += _Tweens.Clear;
                _Hooked = true;
            }
            _Tweens.Add(tween);
        }

        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (Tween tween in _Tweens.ToArray())
            {
                if (tween.active && !tween.isSequenced && ReferenceEquals(tween.target, target))
                {
                    tween.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        private static void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (Tween tween in _Tweens.ToArray())
            {
                if (tween.active && !tween.isSequenced)
                {
                    tween.Update(deltaTime);
                }
            }
            _Tweens.RemoveAll(t => !t.active || t.isSequenced);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
