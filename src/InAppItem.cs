using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One product of the store window: its image and the coins and diamonds it pays.
/// </summary>
public class InAppItem : MonoBehaviour
{
    // Children are looked up on each call, since a campaign may change an item that has never been active.
    public void ChangeProductName(string productId)
    {
        MoneyValue moneyValue = GarnorexPurchaser.GetProductMoneyValue(productId);
        transform.Find("CoinText").GetComponent<Text>().text = moneyValue.Coins.ToString();
        transform.Find("DiamondText").GetComponent<Text>().text = moneyValue.Diamonds.ToString();
    }

    public void SetItemImage(Sprite sprite)
    {
        transform.Find("ItemImage").GetComponent<Image>().sprite = sprite;
    }
}
