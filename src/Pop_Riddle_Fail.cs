/*
 * Shows the riddle failure popup: the HP lost, a message chosen by the count of consecutive
 * failures, and a hint button that opens the hint popup and closes this one.
 */
using UnityEngine.UI;

public class Pop_Riddle_Fail : PopWindowBase {
    public UIButton hint;

    public Text _ReleaseValue;
    public DisplayChildSwitchTool difStyleText;
    public Text _Content_NormalStyle;
    public Text _Content_FreeStyle;

    

    public override void Init(PopWindowName Name) {
        base.Init(Name);
    }

    public override void Open() {
        base.Open();
        int releaseHpTemp = Singleton<GameView.RiddleCtrl>.Instance.GetExposeHp();
        // Style 1 is used when no HP was lost and style 0 otherwise; both styles receive the same
        // content text.
        difStyleText.Display(releaseHpTemp == 0 ? 1 : 0);
        _ReleaseValue.text = "-" + releaseHpTemp;

        // Counts 1 to 4 pick their own message; 0, 5 and anything higher fall through to the fifth
        // one.
        string id = "UI_PopRiddleFail_Content_ContinueFail_5";
        switch (Singleton<GameView.RiddleCtrl>.Instance._RiddleExposeFail_ContinuesTimes) {
            case 1:
                id = "UI_PopRiddleFail_Content_ContinueFail_1"; break;
            case 2:
                id = "UI_PopRiddleFail_Content_ContinueFail_2"; break;
            case 3:
                id = "UI_PopRiddleFail_Content_ContinueFail_3"; break;
            case 4:
                id = "UI_PopRiddleFail_Content_ContinueFail_4"; break;
            default:
                break;
        }
        id = ExtendMethod.ToLanguage(id);
        _Content_NormalStyle.text = id;
        _Content_FreeStyle.text = id;

    }

    protected override void OnClose() {
        base.OnClose();
    }

    protected override void OnEnable() {
        base.OnEnable();
        hint.onClick.AddListener(ClickHint);
    }

    protected override void OnDisable() {
        base.OnDisable();
        hint.onClick.RemoveListener(ClickHint);
    }

    void ClickHint() {
        OpenHintPop();
        Close();
    }
    void OpenHintPop() {
        MonoSingleton<PopWindowManager>.Instance.OpenWindow<Pop_Riddle_Hint>(PopWindowName.Pop_Riddle_Hint);
    }

}
