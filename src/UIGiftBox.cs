/*
 * Runs a gift box popup as one coroutine. It fills the award slots, plays the enter animation and
 * waits for a tap. It then plays the open animation, waits four seconds and shows the ad buttons
 * until a rewarded ad completes. The close button can also call Close directly, and onComplete
 * receives whether the ad reward was granted. Two flags are the only link between the button
 * callbacks and the waiting coroutine.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIGiftBox : GameBase
{
    public Transform _AdsButtons;
    public UIButton _Reward;
    public UIButton _Close;
    public Button _ClickRange;
    public Animator _Anim;

    public Action<bool> onComplete;

    public AwardItem[] _Awards;

    bool _RewardFlag;
    bool _ClickTriggerFlag;

    protected override void OnAwake()
    {
        _ClickRange.onClick.AddListener(OnClickTrigger);
    }

    public void Play(params IAwardConfig[] configs)
    {
        gameObject.SetActive(true);

        // Slots beyond the given configs are hidden, e.g. 3 slots with 2 configs show slots 0 and
        // 1 and hide slot 2; extra configs beyond the slot count are ignored.
        for (int i = 0; i < _Awards.Length; i++)
        {
            if (i < configs.Length)
                SetAwards(configs[i], i);
            else
                HideAwards(i);
        }
        // The instance hash in the key gives each gift box its own coroutine entry.
        CoroutineManager.Instance.AddCoroutine(GetHashCode() + "GiftSchedule", _Play());
    }

    void SetAwards(IAwardConfig config, int index)
    {
        if (null == _Awards) return;

        if (index >= _Awards.Length) return;

        var awardItem = _Awards[index];
        awardItem.gameObject.SetActive(true);
        awardItem.SetData(config);
    }

    void HideAwards(int index)
    {
        if (null == _Awards) return;

        if (index >= _Awards.Length) return;

        _Awards[index].gameObject.SetActive(false);
    }

    System.Collections.IEnumerator YieldWatchAds()
    {
        _AdsButtons.gameObject.SetActive(true);
        yield return new WaitUntil(() =>
        {
            return _RewardFlag;
        });
        _AdsButtons.gameObject.SetActive(false);
    }

    System.Collections.IEnumerator YieldClickTrigger()
    {
        // Reset before waiting, so a tap from an earlier play can't skip this wait.
        _ClickTriggerFlag = false;
        yield return new WaitUntil(() =>
        {
            return _ClickTriggerFlag;
        });
    }

    System.Collections.IEnumerator _Play()
    {
        // Cleared at the start, so onComplete reports false unless an ad reward lands during this
        // play.
        _RewardFlag = false;
        _AdsButtons.gameObject.SetActive(false);

        _Anim.Play("Enter", 0, 0);

        yield return YieldClickTrigger();

        _Anim.SetTrigger("Play");

        yield return new WaitForSeconds(4);

        yield return YieldWatchAds();

        Close();
    }

    public void Close()
    {
        gameObject.SetActive(false);
        // Reports the flag at the moment of closing, so pressing close before an ad reward gives
        // false.
        onComplete?.Invoke(_RewardFlag);
    }

    void OnClickTrigger()
    {
        _ClickTriggerFlag = true;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        _Reward.onClick.AddListener(OnClick_Reward);
        _Close.onClick.AddListener(OnClick_Close);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _Reward.onClick.RemoveListener(OnClick_Reward);
        _Close.onClick.RemoveListener(OnClick_Close);
    }

    void OnClick_Reward()
    {
        Singleton<AdPlayManager>.Instance.PlayReward(() =>
        {
            // Set from the ad callback; YieldWatchAds then hides the buttons, and _Play closes the
            // box.
            _RewardFlag = true;
        }, new PlayRewardArgs { _EventValueID_Format = "GA.1001.EventValue.1021" });
    }

    void OnClick_Close()
    {
        Close();
    }
}
