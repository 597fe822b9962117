/*
 * Buy button in the map info popup. If the player can pay both prices, it takes the coins and
 * diamonds, switches the popup to its info section and saves the map as purchased. Otherwise it
 * opens a popup for the missing currency.
 */
using UnityEngine;

using SimpleTween;

using Garnorex.Analytics;

public class MapBuyButton : ButtonType
{
    private MapInfoSetter mapInfoSetter;
    private MenuSystem menuSystem;

    protected override void Awake()
    {
        base.Awake();

        mapInfoSetter = transform.GetComponentInParent<MapInfoSetter>();
        menuSystem = transform.GetComponentInParent<MenuSystem>();
    }

    override protected void OnButtonClick()
    {
        base.OnButtonClick();

        if (SaveManager.HasSufficientCoinsAndDiamonds(mapInfoSetter.CoinCost, mapInfoSetter.DiamondCost) == true)
        {
            // Payment is made before the purchase flag is saved.
            MakePayment();

            mapInfoSetter.ListMemberActivator("InfoPopup");

            SaveManager.SaveIsMapPurchased(mapInfoSetter.MapID, true);
        }
        else//popup to collect money
        {
            // Coins are checked first, so a player short on both currencies sees only the coin
            // popup.
            if (SaveManager.HasSufficientCoins(mapInfoSetter.CoinCost) == false)
            {
                menuSystem.ShowPopUp("NoCoinsPopupMenu");
            }
            else if (SaveManager.HasSufficientDiamonds(mapInfoSetter.DiamondCost) == false)
            {
                menuSystem.ShowPopUp("NoDiamondPopupMenu");
            }
        }
    }

    void MakePayment()
    {
        TopMenuManager.Instance.DecreaseAndSaveMoney(MoneyType.Coin, mapInfoSetter.CoinCost);
        TopMenuManager.Instance.DecreaseAndSaveMoney(MoneyType.Diamond, mapInfoSetter.DiamondCost);

        // The two spends are logged separately, even when one of the costs is zero.
        AnalyticsBroadcaster.LogSpendVirtualCurrency("Map_Purchase", mapInfoSetter.MapID, MoneyType.Coin.ToString(), mapInfoSetter.CoinCost);
        AnalyticsBroadcaster.LogSpendVirtualCurrency("Map_Purchase", mapInfoSetter.MapID, MoneyType.Diamond.ToString(), mapInfoSetter.DiamondCost);
    }
}
