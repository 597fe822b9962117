using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-app store, on an object of the main menu scene. No store is linked: it is ready as soon
/// as it starts and sells nothing, so no purchase is ever paid.
/// </summary>
public class GarnorexPurchaser : MonoBehaviour
{
    private static readonly Dictionary<string, MoneyValue> productMoneyValues = new Dictionary<string, MoneyValue>();

    public static event Action OnPurchaserInit;

    // Runs after every Awake of the scene, so menus that subscribe in Awake hear the init.
    private void Start()
    {
        OnPurchaserInit?.Invoke();
    }

    public static void SetProductMoneyValue(string productId, MoneyValue moneyValue)
    {
        productMoneyValues[productId] = moneyValue;
    }

    public static MoneyValue GetProductMoneyValue(string productId)
    {
        MoneyValue moneyValue;
        productMoneyValues.TryGetValue(productId, out moneyValue);
        return moneyValue;
    }
}
