/*
 * Writes coin and diamond prices into child PriceInfoText labels found in hierarchy order.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePricesParent : MonoBehaviour 
{
    private PriceInfoText[] prices;

    private void Awake ()
    {
        prices = GetComponentsInChildren<PriceInfoText>();
    }

    /// <summary>
    /// Each row uses two labels: row n's coins go to child 2n and diamonds to 2n+1, so row 3 fills
    /// children 6 and 7.
    /// </summary>
    public void ChangeUpgradePrice (int upgradeLevel, int coinPrice, int diamondPrice)
    {
        prices[upgradeLevel * 2].GetComponent<Text>().text = coinPrice.ToString();

        prices[(upgradeLevel * 2) + 1].GetComponent<Text>().text = diamondPrice.ToString();
    }
}
