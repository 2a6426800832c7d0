/*
 * Keeps a static map from event type to listener delegates, filled by AddListener and emptied by
 * RemoveListener, and calls them synchronously on Broadcast. Each broadcast walks a copy of the
 * list, so a listener may add or remove listeners without disturbing the loop.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Base of every event's arguments.
/// </summary>
public class GameEventArgs
{
}

/// <summary>
/// Synchronous event hub: Broadcast calls every listener of the event at once, in the order they were added.
/// </summary>
public static class EventCentre
{
    /// <summary>
    /// One list per event type, made on the first add and kept even after its last listener is
    /// removed.
    /// </summary>
    private static readonly Dictionary<GameEventType, List<Delegate>> _Listeners = new Dictionary<GameEventType, List<Delegate>>();

    public static void AddListener(GameEventType type, Action listener)
    {
        Add(type, listener);
    }

    public static void AddListener<T>(GameEventType type, Action<T> listener) where T : GameEventArgs
    {
        Add(type, listener);
    }

    public static void RemoveListener(GameEventType type, Action listener)
    {
        Remove(type, listener);
    }

    public static void RemoveListener<T>(GameEventType type, Action<T> listener) where T : GameEventArgs
    {
        Remove(type, listener);
    }

    public static void Broadcast(GameEventType type)
    {
        foreach (var listener in Snapshot(type))
        {
            // Listeners added with an argument type are skipped by this parameterless broadcast.
            if (listener is Action action)
            {
                action();
            }
        }
    }

    public static void Broadcast<T>(GameEventType type, T args) where T : GameEventArgs
    {
        foreach (var listener in Snapshot(type))
        {
            if (listener is Action<T> typed)
            {
                typed(args);
            }
            else if (listener is Action action)
            {
                action();
            }
            else if (listener.Method.GetParameters()[0].ParameterType.IsInstanceOfType(args))
            {
                listener.DynamicInvoke(args);
            }
        }
    }

    private static void Add(GameEventType type, Delegate listener)
    {
        if (listener == null)
        {
            return;
        }
        if (!_Listeners.TryGetValue(type, out var list))
        {
            list = new List<Delegate>();
            _Listeners[type] = list;
        }
        // Duplicates are kept, so a listener added twice runs twice.
        list.Add(listener);
    }

    private static void Remove(GameEventType type, Delegate listener)
    {
        if (_Listeners.TryGetValue(type, out var list))
        {
            // Removes only the first equal delegate (same method and target).
            var index = list.FindIndex(d => d.Equals(listener));
            if (index >= 0)
            {
                list.RemoveAt(index);
            }
        }
    }

    private static Delegate[] Snapshot(GameEventType type)
    {
        return _Listeners.TryGetValue(type, out var list) ? list.ToArray() : Array.Empty<Delegate>();
    }
}
