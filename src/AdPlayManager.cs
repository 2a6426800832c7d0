using System;

/// <summary>
/// The game's front for ads. A rewarded video pays its reward only when it was watched to the end; the events
/// carry the args for the statistics.
/// </summary>
public class AdPlayManager : Singleton<AdPlayManager>
{
    /// <summary>
    /// True while a rewarded video is up, so leaving the app for it is not taken as leaving the game.
    /// </summary>
    public bool IsPlayingAD { get; private set; }

    public void Init()
    {
        AdManager.Init();
    }

    public void PlayReward(Action onReward, PlayRewardArgs args)
    {
        EventCentre.Broadcast(GameEventType.StartPlayReward, args);
        if (!AdManager.IsRewardAdReady())
        {
            EventCentre.Broadcast(GameEventType.RewardNotFill, args);
            UIRoot.Instance.NoAdFill();
            return;
        }
        IsPlayingAD = true;
        AdManager.ShowRewardAd(watched =>
        {
            IsPlayingAD = false;
            if (watched)
            {
                onReward?.Invoke();
                EventCentre.Broadcast(GameEventType.PlayRewardSuc, args);
            }
        });
    }

    public void ShowBannerAd()
    {
        AdManager.ShowBannerAd();
    }

    public void HideBannerAd()
    {
        AdManager.HideBannerAd();
    }

    public void ShowExpressFeedAd()
    {
        AdManager.ShowExpressFeedAd();
    }

    public void HideExpressFeedAd()
    {
        AdManager.HideExpressFeedAd();
    }
}
