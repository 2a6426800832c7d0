/// <summary>
/// Shop pages; the value is the index in Pop_Shop._Pages, in the order of its boards (hearts,
/// keys, stars, prepare points).
/// </summary>
public enum Pop_Shop_Order
{
    HP = 0,
    Key = 1,
    Bulb = 3,
}
