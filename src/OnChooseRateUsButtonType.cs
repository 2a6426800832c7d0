/// <summary>
/// The button chosen in Pop_RateUs.
/// </summary>
public enum OnChooseRateUsButtonType
{
    Rate,
    Complain,
    Close,
}
