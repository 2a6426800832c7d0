/*
 * Holds the main page of the all-right popup: the solved text, two bonus amounts, the gift
 * progress bar, and the next-level and educate buttons. The parent popup calls Open to fill the
 * values and toggles _Interactive around its own schedule. Both buttons do nothing while
 * _Interactive is false.
 */
using UnityEngine.UI;


public class Pop_Riddle_AllRight_MainPage : GameBase, ISubPage {
    public Text _Txt_Show;
    public Text _Txt_NormalBonus;
    public Text _Txt_EducateBonus;
    public UIButton educate;
    public UIButton nextLevel;
    public UnityEngine.Transform nextLevel_hp;
    public UIProgressBar _Progress;

    int _ProgressCurValue;
    int _ProgressMaxValue;

    public bool _Interactive { get; set; }

    protected override void OnAwake() {
        // The bar text ignores its arguments and shows the levels left to the gift, e.g. 3 of 5
        // shows 2.
        _Progress._SetText = (a, b) => {
            return string.Format("再过{0}关可领取",_ProgressMaxValue - _ProgressCurValue);
        };
    }

    public void Open() {
        // The extra HP marker and the added pass bonus both appear only while the level's free HP
        // has not been taken.
        nextLevel_hp.gameObject.SetActive(!Singleton<GameView.RiddleCtrl>.Instance._CurrentRiddleData._RiddleLevelState.HasGetFreeHP);

        _Txt_NormalBonus.text = "+" + Singleton<LocalConfigsCtrl>.Instance._GameConfig.PassLvBonus;
        int t_EducateBonus = Singleton<LocalConfigsCtrl>.Instance._GameConfig.Bonus_Educate_Ad;
        // Example: an educate ad bonus of 10 and a pass bonus of 5 show +15 until the free HP is
        // taken, then +10.
        if (!Singleton<GameView.RiddleCtrl>.Instance._CurrentRiddleData._RiddleLevelState.HasGetFreeHP) {
            t_EducateBonus += Singleton<LocalConfigsCtrl>.Instance._GameConfig.PassLvBonus;
        }
        _Txt_EducateBonus.text = "+" + t_EducateBonus;
        if (Singleton<GameView.RiddleCtrl>.Instance.GetGiftProgress(Singleton<GameView.RiddleCtrl>.Instance.GetCurPlayingLevelID(), out System.ValueTuple<int, int> progress)) {
            _ProgressCurValue = progress.Item1;
            _ProgressMaxValue = progress.Item2;
            _Progress.SetProgress(_ProgressCurValue, _ProgressMaxValue);
        } else {
            // Without gift progress for this level, the bar is hidden and the stored values keep
            // their earlier contents.
            _Progress.gameObject.SetActive(false);
        }
    }




    public void Close() {

    }


    protected override void OnEnable() {
        base.OnEnable();
        nextLevel.onClick.AddListener(ClickNextLv);
        educate.onClick.AddListener(ClickEducate);
    }

    protected override void OnDisable() {
        base.OnDisable();
        nextLevel.onClick.RemoveListener(ClickNextLv);
        educate.onClick.RemoveListener(ClickEducate);
    }

    void ClickNextLv() {
        if (!_Interactive) {
            return;
        }

        EventCentre.Broadcast<OnAllRightSelectArgs>(GameEventType.OnAllRightSelect, new OnAllRightSelectArgs() { isNextLevel = true });

		// Next level claims the clear bonus and returns to the map, while educate goes to the
		// educate scene; both then close the parent popup by name.
		Singleton<GameView.RiddleCtrl>.Instance.BackMapAndGetRiddleClearBonus();
        MonoSingleton<PopWindowManager>.Instance.CloseWindow(PopWindowName.Pop_Riddle_AllRight);

    }

    void ClickEducate() {
        if (!_Interactive) {
            return;
        }

        EventCentre.Broadcast<OnAllRightSelectArgs>(GameEventType.OnAllRightSelect, new OnAllRightSelectArgs() { isNextLevel = false });

		Utility.SceneUtility.GotoEducate();
        MonoSingleton<PopWindowManager>.Instance.CloseWindow(PopWindowName.Pop_Riddle_AllRight);

    }


}
