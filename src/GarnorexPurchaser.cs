using System;

/// <summary>
/// The in-app store.
/// </summary>
public static class GarnorexPurchaser
{
    public static event Action OnPurchaserInit;

    public static void SetProductMoneyValue(string productId, MoneyValue moneyValue)
    {
        throw new NotImplementedException("issue 13");
    }
}
