using System;
using System.Collections.Generic;

namespace EVVANOR
{
    /// <summary>
    /// Events of the ad layer: the ad networks send what their SDK reports, AdManager listens.
    /// </summary>
    public static class EventCenter
    {
        static readonly Dictionary<EventCenterName, Action> _Listeners = new Dictionary<EventCenterName, Action>();

        public static void AddListener(EventCenterName name, Action listener)
        {
            _Listeners.TryGetValue(name, out var current);
            _Listeners[name] = current + listener;
        }

        public static void SendEvent(EventCenterName name)
        {
            if (_Listeners.TryGetValue(name, out var listener))
            {
                listener?.Invoke();
            }
        }
    }
}
