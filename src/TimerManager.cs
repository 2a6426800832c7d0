/*
 * Counts down named timers on the game clock: each frame Update subtracts the frame's delta time
 * from every timer and runs the handler of any timer that reaches zero, dropping a one-shot timer
 * first and rearming a repeating one. BreakTimer and Destroy both remove a timer by key, so it
 * never fires.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Named timers on the game clock. Adding a timer under a key that is in use replaces that timer.
/// </summary>
public class TimerManager : MonoSingleton<TimerManager>
{
    public delegate void TimerManagerHandler();

    private class Timer
    {
        public float Left;
        public float Interval;
        public bool Repeat;
        public TimerManagerHandler Handler;
    }

    private readonly Dictionary<string, Timer> _Timers = new Dictionary<string, Timer>();

    public void AddTimer(string key, float seconds, TimerManagerHandler handler)
    {
        _Timers[key] = new Timer { Left = seconds, Interval = seconds, Handler = handler };
    }

    public void AddTimerRepeat(string key, float interval, TimerManagerHandler handler)
    {
        _Timers[key] = new Timer { Left = interval, Interval = interval, Repeat = true, Handler = handler };
    }

    public void BreakTimer(string key)
    {
        _Timers.Remove(key);
    }

    public void Destroy(string key)
    {
        BreakTimer(key);
    }

    /// <summary>
    /// Seconds until the timer fires next; 0 when there is no such timer.
    /// </summary>
    public float GetTimerLeft(string key)
    {
        return _Timers.TryGetValue(key, out var timer) ? Mathf.Max(0, timer.Left) : 0;
    }

    private void Update()
    {
        var delta = Time.deltaTime;
        // A copy, since handlers may add, replace or remove timers during the loop.
        foreach (var pair in _Timers.ToArray())
        {
            var timer = pair.Value;
            timer.Left -= delta;
            // Skips a timer that a handler earlier this frame removed or replaced under its key.
            if (timer.Left > 0 || !_Timers.TryGetValue(pair.Key, out var current) || current != timer)
            {
                continue;
            }
            if (timer.Repeat)
            {
                // Keeps the overshoot: interval 1 with Left at -0.2 gives 0.8, and a timer fires
                // at most once a frame.
                timer.Left += timer.Interval;
            }
            else
            {
                _Timers.Remove(pair.Key);
            }
            timer.Handler?.Invoke();
        }
    }
}
