// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners run in the order added; a listener added or removed during Invoke takes effect
    // from the next Invoke.
    [Serializable]
    public class UnityEvent
    {
        [NonSerialized]
        List<UnityAction> listeners = new List<UnityAction>();

        List<UnityAction> Listeners
        {
            get { return listeners ?? (listeners = new List<UnityAction>()); }
        }

        public void AddListener(UnityAction call)
        {
            Listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            // Only the first equal entry is removed; Unity removes every entry with the same
            // target and method, so a listener added twice survives once here.
            Listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            Listeners.Clear();
        }

        public void Invoke()
        {
            foreach (var call in Listeners.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0>
    {
        [NonSerialized]
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        List<UnityAction<T0>> Listeners
        {
            get { return listeners ?? (listeners = new List<UnityAction<T0>>()); }
        }

        public void AddListener(UnityAction<T0> call)
        {
            Listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            Listeners.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var call in Listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}
