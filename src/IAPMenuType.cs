/// <summary>
/// The three kinds of in-app store menu: coins, diamonds and special.
/// </summary>
public enum IAPMenuType
{
    Coins,
    Diamonds,
    Special
}
