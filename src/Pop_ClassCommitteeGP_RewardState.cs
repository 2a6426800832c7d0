/// <summary>
/// Reward state for Pop_ClassCommitteeGP; NotInit, value zero, is the default.
/// </summary>
public enum Pop_ClassCommitteeGP_RewardState
{
    NotInit,
    FirstOpen,
    Continue,
    NoAds,
}
