/*
 * Hint popup whose button runs a screen transition. Inside the transition callback it closes this
 * popup and the level-choice window, then opens the hang-up game view.
 */
using UnityEngine;

public class Pop_AnswerFuncUnlockHint : PopWindowBase
{

    public UIButton _Button;
    
    protected override void OnEnable()
    {
        base.OnEnable();
        // Paired with the removal in OnDisable so that re-enabling adds no duplicate listener.
        _Button.onClick.AddListener(EnterClassrome);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        _Button.onClick.RemoveListener(EnterClassrome);
    }
    void EnterClassrome()
    {
        UIRoot.Instance.ShowTransition(() =>
        {
            this.Close();
            WindowManager.Instance.CloseWindow(WindowName.Window_ChooseLevel);
            MonoSingleton<GameViewManager>.Instance.OpenWindow<GameView_HangUp>(GameViewName.GameView_HangUp);
            
        });
    }

}
