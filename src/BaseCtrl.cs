using UnityEngine;

/// <summary>
/// Base for singleton controllers with a setup step and a hook for game start.
/// </summary>
public abstract class BaseCtrl<T> : Singleton<T> where T : BaseCtrl<T>, new()
{
    /// <summary>
    /// Creates the instance and runs Initialize; OnGameStart runs once, when every module is set up.
    /// </summary>
    public static void Init()
    {
        var ctrl = new T();
        Instance = ctrl;
        ctrl.Initialize();
        EventCentre.AddListener(GameEventType.OnModulesInited_NoArgs, ctrl.GameStartOnce);
    }

    private void GameStartOnce()
    {
        EventCentre.RemoveListener(GameEventType.OnModulesInited_NoArgs, GameStartOnce);
        OnGameStart();
    }

    protected abstract void Initialize();

    protected abstract void OnGameStart();
}
