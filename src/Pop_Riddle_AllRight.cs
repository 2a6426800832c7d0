/*
 * Shows the all-right popup after a riddle level is solved. A coroutine fills the main page,
 * optionally plays the level's gift box, and then marks the level cleared. The main page stays
 * non-interactive until that coroutine finishes, so its buttons are ignored while the gift
 * sequence runs.
 */
using System.Collections;

public class Pop_Riddle_AllRight : PopWindowBase {
    public Pop_Riddle_AllRight_MainPage _MainPage;
    public UIGiftBox _GiftBox;

    public override void Open() {
        base.Open();
        // The coroutine key includes this instance's hash code, which keeps it apart from other
        // schedules.
        CoroutineManager.Instance.
            AddCoroutine(GetHashCode() + "MainSchedule", MainSchedule());

        _MainPage.Open();

    }

    protected override void OnClose() {
        base.OnClose();
        _MainPage.Close();
        Singleton<AdPlayManager>.Instance.HideExpressFeedAd();
    }

    IEnumerator MainSchedule() {
        _MainPage._Interactive = false;
        var curRiddle = Singleton<GameView.RiddleCtrl>.Instance._CurrentRiddleData;
        var progress = Singleton<GameView.RiddleCtrl>.Instance._CurrentRiddleData._RiddleLevelState.PlayProgress;
        // Progress is clamped to the text list: with 3 texts, progress 5 uses index 2 and -1 uses
        // index 0.
        _MainPage._Txt_Show.text = Singleton<LanguageManager>.Instance.GetText(curRiddle._RiddleTextConfigs[UnityEngine.Mathf.Clamp(progress, 0, curRiddle._RiddleTextConfigs.Count - 1)].TureTextID);

        var curLevelID = Singleton<GameView.RiddleCtrl>.Instance.GetCurPlayingLevelID();
        if (Singleton<GameView.RiddleCtrl>.Instance.HasGift(curLevelID)) {
            _MainPage._Progress.gameObject.SetActive(false);
            yield return CurrentLevelShowGiftSchdule();
        } else {
            _MainPage._Progress.gameObject.SetActive(true);
            _GiftBox.Close();
            Singleton<AdPlayManager>.Instance.ShowExpressFeedAd();
        }


        Singleton<GameView.RiddleCtrl>.Instance.OnClearLevel();
        _MainPage._Interactive = true;
    }

    public IEnumerator CurrentLevelShowGiftSchdule() {

        var levelID = Singleton<GameView.RiddleCtrl>.Instance.GetCurPlayingLevelID();
        Singleton<GameView.RiddleCtrl>.Instance.FindRiddlePlayState(levelID).SucShowGiftTimes++;
        var awardCsv = Singleton<GameView.RiddleCtrl>.Instance.GetCurRiddleLevelConfig().Awards;
        _GiftBox.Play(awardCsv);

        bool isComp = false;
        bool isReward = false;
        System.Action<bool> checkComp = (bool rewardFlag) => {
            isComp = true;
            isReward = rewardFlag;
        };

        // The lambda captures the variable checkComp, which by subscription time holds both
        // handlers combined. This removal therefore unsubscribes exactly what was added, and later
        // completions of the box no longer reach this coroutine.
        checkComp += (bool x) => {
            _GiftBox.onComplete -= checkComp;
        };

        _GiftBox.onComplete += checkComp;


        yield return new UnityEngine.WaitUntil(() => { return isComp; });

        if (isReward) {
            Singleton<GameView.RiddleCtrl>.Instance.GetGift(Singleton<GameView.RiddleCtrl>.Instance.GetCurPlayingLevelID());
        }
        EventCentre.Broadcast<OnGetRiddleGiftArgs>(GameEventType.OnGetRiddleGift, new OnGetRiddleGiftArgs(isReward, levelID));
        Singleton<PlayerDataCtrl>.Instance.SavePlayerData();

        if (isReward) {
            // A rewarded gift adds a half-second pause before the level is cleared.
            yield return new UnityEngine.WaitForSeconds(.5f);
        }
    }
}
