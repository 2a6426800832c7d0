using UnityEngine;

/// <summary>
/// Base for singleton controllers with a setup step and a hook for game start.
/// </summary>
public abstract class BaseCtrl<T> : Singleton<T> where T : BaseCtrl<T>, new()
{
    protected abstract void Initialize();

    protected abstract void OnGameStart();
}
