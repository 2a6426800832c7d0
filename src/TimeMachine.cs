/*
 * Button that opens the time machine popup and, once per second, shows Active or IsCD depending on
 * the teacher state's cooldown check.
 */
using Teacher;
using UnityEngine;
using UnityEngine.UI;

public class TimeMachine : GameBase
{
    public Text _Time;
    public DisplayObjectGroup _Display;
    public UIButton _Button;

    public TimeMachieState _TimeMachieState { get; private set; }

    protected override void OnAwake()
    { }

    protected override void OnEnable()
    {
        base.OnEnable();
        EventCentre.AddListener(GameEventType.PerSecond_NoArgs,Persecond);
        _Button.onClick.AddListener(OnClickButton);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventCentre.RemoveListener(GameEventType.PerSecond_NoArgs,Persecond);
        _Button.onClick.RemoveListener(OnClickButton);
    }

    private void OnClickButton()
    {
        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_TimeMachine>(PopWindowName.Pop_TimeMachine);
    }

    /// <summary>
    /// The display is refreshed only when the per-second event fires, not on enable.
    /// </summary>
    void Persecond()
    {
        int sec;
        if (Singleton<TeacherCharacterCtrl>.Instance._State.CheckTimeMachineCDFinish(out sec))
        {
            _TimeMachieState = TimeMachieState.Active;
        }
        else
        {
            _TimeMachieState = TimeMachieState.IsCD;
        }
        _Display.Display(_TimeMachieState);
    }
}
