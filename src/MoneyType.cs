/// <summary>
/// The two currencies: coins and diamonds.
/// </summary>
public enum MoneyType
{
    Coin,
    Diamond
}
