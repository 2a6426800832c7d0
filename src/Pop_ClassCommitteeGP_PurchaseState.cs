/// <summary>
/// Purchase state for Pop_ClassCommitteeGP; NotInit, value zero, is the default.
/// </summary>
public enum Pop_ClassCommitteeGP_PurchaseState
{
    NotInit,
    NotPurchase,
    Purchased,
}
