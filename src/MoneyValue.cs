/// <summary>
/// Coin and diamond amounts fixed at construction, such as what a store product pays.
/// </summary>
public class MoneyValue
{
    public int Coins { get; private set; }
    public int Diamonds { get; private set; }

    public MoneyValue(int coins, int diamonds)
    {
        Coins = coins;
        Diamonds = diamonds;
    }
}
