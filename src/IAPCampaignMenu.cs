/*
 * Shows a promotional in-app item only while a remotely configured campaign is active. The handler
 * is subscribed to the purchaser's init event in Awake and removed in OnDestroy, so a destroyed
 * menu is not called. On init it reads the "campaign" config, and if that config is active it sets
 * the product's coin and diamond value and shows the item with its image and countdown.
 */
using System;
using UnityEngine;

public class IAPCampaignMenu : MonoBehaviour
{
    public InAppItem promotionItem;
    private CountDownTimer countDownTimer;
    private bool campaignActivated;

    public IAPCampaignMenu()
    {
    }

    private void Awake()
    {
        countDownTimer = GetComponentInChildren<CountDownTimer>();
        GarnorexPurchaser.OnPurchaserInit += OnPurchaserInit;
    }

    private void Start()
    {
        // If init already ran between Awake and Start and activated the campaign, the item stays
        // visible; otherwise it is hidden until a later init turns it on.
        if (!campaignActivated)
        {
            promotionItem.gameObject.SetActive(false);
        }
    }

    private void OnPurchaserInit()
    {
        // The item is hidden first, so an inactive or missing campaign leaves it hidden.
        promotionItem.gameObject.SetActive(false);
        var config = RemoteConfigContainer.GetConfig<ProductCampaign>("campaign");
        if (config != null)
        {
            // Compared against local device time.
            if (config.IsActive(DateTime.Now))
            {
                GarnorexPurchaser.SetProductMoneyValue(config.ProductID, new MoneyValue(config.Coins, config.Diamonds));
                promotionItem.ChangeProductName(config.ProductID);
                promotionItem.gameObject.SetActive(true);
                // The config needs at least one sprite; the first one is shown.
                promotionItem.SetItemImage(config.spriteList[0]);
                countDownTimer.SetEndDate(config.EndDate);
                campaignActivated = true;
            }
        }
        else
        {
            Debug.Log("Missing ProductCampaign on the object: " + name);
        }
    }

    private void OnDestroy()
    {
        GarnorexPurchaser.OnPurchaserInit -= OnPurchaserInit;
    }
}
