// Stand-in for UnityEngine's coroutine types: YieldInstruction, Coroutine and the yield instructions the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    internal enum WaitKind
    {
        NextFrame,
        Seconds,
        EndOfFrame,
        FixedUpdate,
        Coroutine,
        Async
    }

    // A running routine: a stack of nested IEnumerators and what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal WaitKind wait;
        internal int readyFrame;
        internal double resumeTime;
        internal AsyncOperation operation;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // Advances the routine until it yields something to wait for, or ends.
        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish();
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Finish();
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                readyFrame = Time.frameNumber + 1;
                switch (current)
                {
                    case WaitForSeconds w:
                        wait = WaitKind.Seconds;
                        resumeTime = Time.timeExact + w.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        wait = WaitKind.EndOfFrame;
                        readyFrame = EngineLoop.InEndOfFrame ? Time.frameNumber + 1 : Time.frameNumber;
                        return;
                    case WaitForFixedUpdate _:
                        wait = WaitKind.FixedUpdate;
                        return;
                    case Coroutine other:
                        if (other.done)
                        {
                            continue;
                        }
                        wait = WaitKind.Coroutine;
                        other.waiters.Add(this);
                        return;
                    case AsyncOperation op:
                        wait = WaitKind.Async;
                        operation = op;
                        return;
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    default:
                        wait = WaitKind.NextFrame;
                        return;
                }
            }
        }

        // Whether the EngineLoop phase of the given kind should resume it now.
        internal bool Ready(WaitKind phase)
        {
            if (done || wait != phase || Time.frameNumber < readyFrame)
            {
                return false;
            }
            switch (wait)
            {
                case WaitKind.Seconds:
                    return Time.timeExact + 1e-6 >= resumeTime;
                case WaitKind.Async:
                    return operation.isDone;
                default:
                    return true;
            }
        }

        internal void Stop()
        {
            Finish();
        }

        private void Finish()
        {
            if (done)
            {
                return;
            }
            done = true;
            stack.Clear();
            owner.coroutines.Remove(this);
            EngineLoop.RemoveCoroutine(this);
            foreach (Coroutine w in waiters.ToArray())
            {
                if (!w.done && w.wait == WaitKind.Coroutine)
                {
                    w.Step();
                }
            }
            waiters.Clear();
        }
    }

    // Stand-in for UnityEngine.CustomYieldInstruction: waits while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    // Stand-in for UnityEngine.AsyncOperation: loading here finishes at once.
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Unity's AsyncOperation also has a completed event, allowSceneActivation and priority.
        /// This stub has none of them, and isDone and progress are fixed values.
        /// </summary>
        public bool isDone
        {
            get { return true; }
        }

        public float progress
        {
            get { return 1f; }
        }
    }
}
