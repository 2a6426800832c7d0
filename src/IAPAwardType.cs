/// <summary>
/// What a rewarded-ad item of the shop grants.
/// </summary>
public enum IAPAwardType
{
    HP,
    Key,
    Star,
    Bulb,
}
