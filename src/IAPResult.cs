/// <summary>
/// A paid purchase: the product's ID and how many of its goods were bought.
/// </summary>
public class IAPResult
{
    public int ID;
    public int BuyNum;
}
