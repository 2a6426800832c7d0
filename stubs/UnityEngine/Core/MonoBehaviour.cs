// Stand-in for UnityEngine.MonoBehaviour: coroutines and the player-loop messages (sent by EngineLoop).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awakened;
        internal bool onEnableSent;
        internal bool started;
        internal bool bound;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal Action updateCall;
        internal Action lateUpdateCall;

        // Runs the routine at once up to its first yield; EngineLoop resumes it later.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (ReferenceEquals(go, null) || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            EngineLoop.AddCoroutine(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                routine.Stop();
            }
        }

        /// <summary>
        /// Unity has this as the public StopAllCoroutines, while here it is internal. Unity also
        /// has StartCoroutine and StopCoroutine overloads that take a method name or an
        /// IEnumerator, which this stub lacks.
        /// </summary>
        internal void StopAll()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                c.Stop();
            }
        }

        internal override void EnabledChanged()
        {
            if (ReferenceEquals(go, null) || !go.activeInHierarchy || !awakened || destroyed)
            {
                return;
            }
            if (isEnabled)
            {
                SendEnable();
            }
            else
            {
                SendDisable();
            }
        }

        // Awake (once), then OnEnable if enabled; called when its object becomes active in the scene.
        internal void SendActivate()
        {
            if (!awakened)
            {
                awakened = true;
                Messages.Send(this, "Awake");
                if (destroyed || !go.activeInHierarchy)
                {
                    return;
                }
            }
            if (isEnabled)
            {
                SendEnable();
            }
        }

        internal void SendEnable()
        {
            if (!onEnableSent)
            {
                onEnableSent = true;
                Messages.Send(this, "OnEnable");
            }
        }

        internal void SendDisable()
        {
            if (onEnableSent)
            {
                onEnableSent = false;
                Messages.Send(this, "OnDisable");
            }
        }
    }
}
