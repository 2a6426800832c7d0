using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the game's scripts that can be paused: one at a time with SetPause, or every live one
/// with SetPauseAll.
/// </summary>
public class GameBase : MonoBehaviour
{
    static readonly List<GameBase> _All = new List<GameBase>();

    public bool IsPaused { get; private set; }

    public static void SetPauseAll(bool pause)
    {
        // A copy, because a pause handler may create or destroy items.
        foreach (var item in _All.ToArray())
        {
            item.SetPause(pause);
        }
    }

    public void SetPause(bool pause)
    {
        IsPaused = pause;
        OnPauseToggle(pause);
    }

    private void Awake()
    {
        _All.Add(this);
        OnAwake();
    }

    private void OnDestroy()
    {
        _All.Remove(this);
        OnGameObjectDestroy();
    }

    protected virtual void OnAwake()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void OnGameObjectDestroy()
    {
    }

    protected virtual void OnPauseToggle(bool pause)
    {
    }
}
