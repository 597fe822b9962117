/*
 * Builds a scrollable list of upgrade buttons for the current map, one for each upgradable item
 * and one for each slot, sorted by the level that unlocks them. It shows the selected entry's
 * stats and price in an info box. Levels are read from and written to upgradeInfo.UpgradeValues
 * under each button's upgrade name; a level equal to maxUpgradeLevel counts as complete. Start
 * creates and sorts the buttons, enables those unlocked by the next level, then selects the last
 * unlocked one and scrolls to it; OnEnableFromChild re-checks later buttons when the menu is shown
 * again. Selecting fills the box and stores the costs that UpradeButton charges through
 * TopMenuManager before it saves the new level, map stats and analytics.
 */
using Garnorex.Analytics;
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeMenu : MonoBehaviour
{
    /// <summary>
    /// Below this level, detail and price arrays are read at upgradeIndex, so FirstDetail,
    /// SecondDetail and price arrays need at least this many entries.
    /// </summary>
    private int maxUpgradeLevel = 4;

    public GameObject upgradeObjectButton;
    GarnorexToggleGroup toggleButtonsParent;
    List<UpgradeObject> upgradeObjects;

    Transform upgradeInfoBox;
    Transform upgradeButton;

    UpgradeInfo upgradeInfo;
    Image upgradeImage;
    Text slotNumberText;
    GameObject upgradeCompleteCheck;
    GameObject finalUpgradeNotifier;
    
    Transform[] upgradeInfoHolderList;
    UpgradeInfoText[] infoTexts;

    Transform[] priceInfoHolderList;
    PriceInfoText[] priceInfos;

    UpgradeInfoHeader[] upgradeInfoHeaders;

    /// <summary>
    /// Index into the sorted upgradeObjects list of the entry shown in the info box; every upgrade
    /// action works on it.
    /// </summary>
    int selectionIndex;
    /// <summary>
    /// Price of the next level for the selection, set by SetPriceInfos; it becomes 0 at the final
    /// level and is charged by MakePayment.
    /// </summary>
    int currentCoinCost;
    int currentDiamondCost;
    /// <summary>
    /// Index of the last button found unlocked; it is the default selection and the scroll target.
    /// </summary>
    int lastOpenedUpgradeObjectIndex;
    ScrollRectController scrollRectController;

    void Awake()
    {
        lastOpenedUpgradeObjectIndex = 0;
        toggleButtonsParent = this.GetComponentInChildren<GarnorexToggleGroup>();
        upgradeInfoBox = transform.Find("UpgradeMenu/UpgradeWindow/InfoBox");

        //Upgrade Info Parent
        Transform upgradeInfoP = upgradeInfoBox.transform.Find("UpgradeInfoArea");
        upgradeInfoHolderList = new Transform[upgradeInfoP.childCount];
        for (int i = 0; i < upgradeInfoP.childCount; i++)
        {
            upgradeInfoHolderList[i] = upgradeInfoP.GetChild(i);
        }
        // Searching from the area itself returns the headers and texts in hierarchy order;
        // SetUpgradeInfos treats infoTexts as pairs of current and next values. The area needs at
        // least one child for this lookup.
        upgradeInfoHeaders = upgradeInfoHolderList[0].parent.GetComponentsInChildren<UpgradeInfoHeader>();
        infoTexts = upgradeInfoHolderList[0].parent.GetComponentsInChildren<UpgradeInfoText>();

        //Price Info Parent
        Transform priceInfoP = upgradeInfoBox.transform.Find("ButtonHolder/UpgradeButton/PriceInfoArea");
        priceInfoHolderList = new Transform[priceInfoP.childCount];
        for (int i = 0; i < priceInfoP.childCount; i++)
        {
            priceInfoHolderList[i] = priceInfoP.GetChild(i);
        }
        // priceInfos[0] is treated as the coin price and priceInfos[1] as the diamond price.
        priceInfos = priceInfoHolderList[0].parent.GetComponentsInChildren<PriceInfoText>();

        upgradeButton = upgradeInfoBox.transform.Find("ButtonHolder/UpgradeButton");
        upgradeImage = upgradeInfoBox.transform.Find("Horizontal/UpgradeImage").GetComponent<Image>();
        slotNumberText = upgradeInfoBox.transform.Find("Horizontal/SlotNumberText").GetComponent<Text>();
        upgradeCompleteCheck = upgradeInfoBox.transform.Find("CompletedCheckImage").gameObject;
        finalUpgradeNotifier = upgradeInfoBox.transform.Find("Horizontal/FinalUpgradeNotifier").gameObject;

        scrollRectController = GetComponentInChildren<ScrollRectController>();
    }

    /// <summary>
    /// Schedules the scroll and rechecks buttons beyond the last unlocked one for newly reached
    /// levels.
    /// </summary>
    public void OnEnableFromChild()
    {
        ChangeScroll();
        ReArrangeButtons();
    }

    void Start()
    {
        // Reads GamePlayController data here rather than in Awake.
        upgradeInfo = GamePlayController.Instance.DataManager.UpgradeInfo;
        upgradeObjects = new List<UpgradeObject>();

        foreach (ItemInfo childItemInfo in GamePlayController.Instance.DataManager.ItemInfoList.ItemInfos)
        {
            // Non-upgradable items get no button. Item buttons keep SlotType.None, which is how
            // every later method tells items from slots.
            if (!childItemInfo.isNonUgradable)
            {
                UpgradeObject upObject = InstantiateTheButton();
                upObject.slotObject = SlotType.None;
                upObject.foodObject = childItemInfo.ItemFoodType;
            }
        }

        foreach (SlotInfo childSlotInfo in GamePlayController.Instance.DataManager.SlotInfoList.SlotInfos)
        {
            UpgradeObject upObject = InstantiateTheButton();
            upObject.slotObject = childSlotInfo.SlotType;
        }

        // Sort key is the unlock level: items use itemValue from LevelBasedUpgradeMap and slots
        // use SlotLevelBasedUpgradeMap, with 0 when no entry exists. OrderBy is stable, so ties
        // keep creation order, which puts items before slots.
        var sortedUpgradeObjects = upgradeObjects.OrderBy(item =>
        {
            var unlockLevelId = 0;
            if (item.slotObject == SlotType.None)
            {
                GamePlayController.Instance.DataManager.LevelBasedUpgradeMap.TryGetValue(item.foodObject, out var itemInfo);
                if (itemInfo != null)
                {
                    unlockLevelId = itemInfo.itemValue;
                }
            }
            else
            {
                GamePlayController.Instance.DataManager.SlotLevelBasedUpgradeMap.TryGetValue(item.slotObject, out unlockLevelId);
            }
            return unlockLevelId;
        });

        // InstantiateTheButton added entries in creation order; from here on every index refers to
        // this sorted order.
        upgradeObjects = sortedUpgradeObjects.ToList();

        for (int i = 0; i < upgradeObjects.Count; i++)
        {
            // Each listener captures its own copy; capturing the shared loop variable i would hand
            // every button the final count.
            var j = i;
            upgradeObjects[i].GetComponent<Button>().onClick.AddListener(() => { OnValueChanged(j); });
            // Moves each button to the end in turn so the hierarchy order matches the sorted list.
            upgradeObjects[i].transform.SetAsLastSibling();
            SetStarNumber(i);
            // A button is enabled when its unlock level is at most the last unlocked level id plus
            // one. With last id 3, entries unlocking at 0 to 4 are enabled, and the last of them
            // becomes the default selection.
            if (SetInteractability(i, (GamePlayController.Instance.DataManager.GetLastUnlockedLevelId() + 1)))
            {
                lastOpenedUpgradeObjectIndex = i;
            }
        }

        upgradeImage.preserveAspect = true;

        // Height is (button height + 25) times the count; 100 px buttons and 12 entries give 1500.
        toggleButtonsParent.GetComponent<RectTransform>().sizeDelta = new Vector2(toggleButtonsParent.GetComponent<RectTransform>().rect.width, (upgradeObjectButton.GetComponent<RectTransform>().rect.height + 25) * upgradeObjects.Count);

        toggleButtonsParent.InitializeTheToggleGroup(upgradeObjects.ToArray());

        // Selection is deferred to the coroutine below instead of happening inside Start.
        StartCoroutine("OnValueChangeOnStart");
    }

    UpgradeObject InstantiateTheButton()
    {
        // Passing false keeps the prefab's local layout values under the new parent.
        var newButton = Instantiate(upgradeObjectButton, toggleButtonsParent.transform, false);

        upgradeObjects.Add(newButton.GetComponent<UpgradeObject>());
        return newButton.GetComponent<UpgradeObject>();
    }

    IEnumerator OnValueChangeOnStart()
    {
        yield return new WaitForEndOfFrame();
        // Selecting also plays the button sound and moves the toggle group's highlight.
        OnValueChanged(lastOpenedUpgradeObjectIndex); // onValueChanged called so ToggleProperties changed.
        ChangeScroll();
        yield break;
    }

    void ChangeScroll()
    {
        // Runs CallScroll by name 0.3 s later.
        Invoke("CallScroll", .3f);
    }

    void CallScroll()
    {
        StartCoroutine(scrollRectController.SnapToIndexAnim(lastOpenedUpgradeObjectIndex, this.upgradeObjects.Count));
    }

    /// <summary>
    /// Returns whether the entry is unlocked and sets its button to match. A negative unlock level
    /// never unlocks; one above lastOpenedLevelIndex, such as 5 against 4, stays locked.
    /// </summary>
    bool SetInteractability(int index, int lastOpenedLevelIndex)
    {
        bool isOpenedInSameLevel = false;
        var unlockLevelId = 0;
        if (upgradeObjects[index].slotObject == SlotType.None)
        {
            GamePlayController.Instance.DataManager.LevelBasedUpgradeMap.TryGetValue(upgradeObjects[index].foodObject, out var itemInfo);
            if (itemInfo != null)
            {
                unlockLevelId = itemInfo.itemValue;
            }
        }
        else
        {
            GamePlayController.Instance.DataManager.SlotLevelBasedUpgradeMap.TryGetValue(upgradeObjects[index].slotObject, out unlockLevelId);
        }

        isOpenedInSameLevel = (unlockLevelId >= 0) && !(unlockLevelId > lastOpenedLevelIndex);

        upgradeObjects[index].ChangeInteractable(isOpenedInSameLevel);

        return isOpenedInSameLevel;
    }

    /// <summary>
    /// Only entries after the last unlocked one are checked. Because the list is sorted by unlock
    /// level, the loop stops at the first locked entry, and each newly unlocked entry plays a star
    /// particle at the info-box image.
    /// </summary>
    void ReArrangeButtons()
    {
        if (upgradeObjects != null)
        {
            for (int i = (lastOpenedUpgradeObjectIndex + 1); i < upgradeObjects.Count; i++)
            {
                SetStarNumber(i);
                if (SetInteractability(i, (GamePlayController.Instance.DataManager.GetLastUnlockedLevelId() + 1)))
                {
                    lastOpenedUpgradeObjectIndex = i;
                    GamePlayController.Instance.MenuManager.ParticleManager.CreateTheAnimation(ParticleManager.Instance.StarShineParticle, upgradeImage.transform.position, true);
                }
                else
                {
                    break;
                }
            }

            // Reselects the last unlocked entry even when nothing new opened, so showing the menu
            // resets the selection.
            StartCoroutine("OnValueChangeOnStart");
        }
    }

    /// <summary>
    /// Applies a selection: records the index, toggles the completed state for the stored level,
    /// then fills the info box for that level.
    /// </summary>
    void OnValueChanged(int index)
    {

        SoundManagerWwise.Instance.PlayEvent(SoundManagerWwise.ui_button_pressed);
        toggleButtonsParent.ChangeToggleSetting(index);

        selectionIndex = index;

        int upgradeIndex = int.Parse(upgradeInfo.UpgradeValues[upgradeObjects[selectionIndex].GetUpgradeName()].ToString());
        // At the final level, the upgrade button gives way to the completed check and notifier.
        if (upgradeIndex == maxUpgradeLevel)
        {
            upgradeButton.gameObject.SetActive(false);
            upgradeCompleteCheck.SetActive(true);
            finalUpgradeNotifier.SetActive(true);
        }
        else
        {
            upgradeButton.gameObject.SetActive(true);
            upgradeCompleteCheck.SetActive(false);
            finalUpgradeNotifier.SetActive(false);
        }

        ChangeSpriteInInfoBox(upgradeIndex);
    }

    /// <summary>
    /// Sets the term on a Localize component when there is one; otherwise it writes the translated
    /// string directly.
    /// </summary>
    void ChangeLocalizationOfTheText(Text textObject, string localizationKey)
    {
        var localizationComponent = textObject.GetComponent<Localize>();
        if (localizationComponent != null)
        {
            localizationComponent.SetTerm(localizationKey);
        }
        else
        {
            textObject.text = LocalizationManager.GetTranslation(localizationKey);
        }
    }

    void ChangeSpriteInInfoBox(int upgradeIndex)
    {
        // At level 0 or below the info box is left as it was.
        if (upgradeIndex > 0)
        {
            if (upgradeObjects[selectionIndex].slotObject == SlotType.None)
            {
                FoodTypeData foodTypeData = upgradeObjects[selectionIndex].foodObject;
                ChangeLocalizationOfTheText(upgradeInfoHeaders[0].GetComponent<Text>(), "Price");
                upgradeImage.sprite = GamePlayController.Instance.UpgradeSpriteGetter(foodTypeData);
                if (GamePlayController.Instance.DataManager.ItemInfoList != null)
                {
                    foreach (ItemInfo childItemInfo in GamePlayController.Instance.DataManager.ItemInfoList.ItemInfos)
                    {
                        if (childItemInfo.ItemFoodType == foodTypeData)
                        {
                            // Items on upgradeTogetherList are forced to this item's level and
                            // saved each time the box is filled, even on plain selection. An item
                            // at 3 with a partner at 2 moves the partner to 3 and swaps its
                            // prefabs.
                            if (childItemInfo.upgradeTogetherList != null)
                            {
                                foreach (var item in childItemInfo.upgradeTogetherList)
                                {
                                    if (upgradeIndex != upgradeInfo.UpgradeValues[item.ToString()])
                                    {
                                        upgradeInfo.UpgradeValues[item.ToString()] = upgradeIndex;

                                        SaveManager.SaveMapUpgradeInfo($"Map{GamePlayController.Instance.mapID:D2}", upgradeInfo);

                                        GamePlayController.Instance.ChangePrefabsOfUpgradable(item.ToString());
                                    }
                                }
                            }
                            slotNumberText.gameObject.SetActive(false);

                            // Below the final level, the box shows current and next FirstDetail
                            // and the next level's price: level 2 reads FirstDetail[1],
                            // FirstDetail[2] and PriceInCoins[2]. The -1 entries hide the
                            // second-detail pair.
                            if (upgradeIndex < maxUpgradeLevel)
                            {
                                SetUpgradeInfos(upgradeIndex, new int[] { childItemInfo.FirstDetail[upgradeIndex - 1], childItemInfo.FirstDetail[upgradeIndex], -1, -1 });

                                SetPriceInfos(upgradeIndex, childItemInfo.PriceInCoins[upgradeIndex], childItemInfo.PriceInDiamonds[upgradeIndex]);
                            }
                            else
                            {
                                // At the final level only the current value is shown, and a 0, 0
                                // price clears the stored costs.
                                SetUpgradeInfos(upgradeIndex, new int[] { childItemInfo.FirstDetail[upgradeIndex - 1], -1, -1, -1 });

                                SetPriceInfos(upgradeIndex, 0, 0);
                            }


                            break;
                        }
                    }
                }
                else
                {
                    Debug.LogError(" There is a problem with ItemInfoList Data");
                }
            }
            else
            {
                SlotType slotType = upgradeObjects[selectionIndex].slotObject;
                switch (slotType)
                {
                    // The first header reads "Tap Count" for TapBoard_0 and "Portion" for other
                    // slots; the second header is always "WaitingTime".
                    case SlotType.TapBoard_0:
                        ChangeLocalizationOfTheText(upgradeInfoHeaders[0].GetComponent<Text>(), "Tap Count");
                        break;
                    default:
                        ChangeLocalizationOfTheText(upgradeInfoHeaders[0].GetComponent<Text>(), "Portion");
                        break;
                }
                ChangeLocalizationOfTheText(upgradeInfoHeaders[1].GetComponent<Text>(), "WaitingTime");

                bool noMultiplierNeeded;
                // The sprite getter also reports through noMultiplierNeeded whether the slot's "x"
                // count label should stay hidden.
                upgradeImage.sprite = GamePlayController.Instance.UpgradeSpriteGetter(slotType, out noMultiplierNeeded);
                if (GamePlayController.Instance.DataManager.SlotInfoList != null)
                {
                    foreach (SlotInfo childSlotInfo in GamePlayController.Instance.DataManager.SlotInfoList.SlotInfos)
                    {
                        if (childSlotInfo.SlotType == slotType)
                        {
                            if (upgradeIndex < maxUpgradeLevel)
                            {
                                // Slots fill all four entries: current and next FirstDetail, then
                                // current and next SecondDetail.
                                SetUpgradeInfos(upgradeIndex, new int[] { childSlotInfo.FirstDetail[upgradeIndex - 1], childSlotInfo.FirstDetail[upgradeIndex], childSlotInfo.SecondDetail[upgradeIndex - 1], childSlotInfo.SecondDetail[upgradeIndex] });

                                SetPriceInfos(upgradeIndex, childSlotInfo.PriceInCoins[upgradeIndex], childSlotInfo.PriceInDiamonds[upgradeIndex]);
                            }
                            else
                            {
                                SetUpgradeInfos(upgradeIndex, new int[] { childSlotInfo.FirstDetail[upgradeIndex - 1], -1, childSlotInfo.SecondDetail[upgradeIndex - 1], -1 }); ;

                                SetPriceInfos(upgradeIndex, 0, 0);
                            }


                            // The label shows the current FirstDetail, for example "x3".
                            SetSlotNumber(!noMultiplierNeeded, upgradeIndex, childSlotInfo.FirstDetail[upgradeIndex - 1]);
                            break;
                        }
                    }
                }
                else
                {
                    Debug.LogError(" There is a problem with ItemInfoList Data");
                }
            }
        }
    }

    /// <summary>
    /// Expects four values: current first detail, next first detail, current second detail, next
    /// second detail. infoTexts must hold no more entries than that. A value of 0 or less hides its
    /// holder, and an odd entry is also hidden when equal to the entry before it. Index 0 or 2
    /// controls the whole row: {3, 3, 10, 8} shows 3 alone, then 10 and 8.
    /// </summary>
    void SetUpgradeInfos(int upgradeIndex, int[] upgradeInfoDetails)
    {
        for (int i = 0; i < infoTexts.Length; i++)
        {
            if (upgradeInfoDetails[i] <= 0 || (i % 2 == 1 && upgradeInfoDetails[i] == upgradeInfoDetails[i - 1]))
            {
                infoTexts[i].transform.parent.gameObject.SetActive(false);
                if (i == 0)
                {
                    infoTexts[0].transform.parent.parent.gameObject.SetActive(false);
                }
                else if (i == 2)
                {
                    infoTexts[2].transform.parent.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                infoTexts[i].transform.parent.gameObject.SetActive(true);
                infoTexts[i].GetComponent<Text>().text = upgradeInfoDetails[i].ToString();
                if (i == 0)
                {
                    infoTexts[0].transform.parent.parent.gameObject.SetActive(true);
                }
                else if (i == 2)
                {
                    infoTexts[2].transform.parent.parent.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// The text is written whether or not the label is visible.
    /// </summary>
    void SetSlotNumber(bool condition, int upgradeIndex, int slotNumberInt)
    {
        slotNumberText.gameObject.SetActive(condition);
        if (upgradeIndex <= maxUpgradeLevel)
        {
            slotNumberText.text = "x" + slotNumberInt.ToString();
        }
    }

    /// <summary>
    /// Costs are stored even when hidden. A label appears only for a positive price below the final
    /// level; 500 coins and 0 diamonds show only the coin label.
    /// </summary>
    void SetPriceInfos(int upgradeIndex, int priceInCoins, int priceInDiamonds)
    {
        currentCoinCost = priceInCoins;
        currentDiamondCost = priceInDiamonds;

        bool[] showInfos = new bool[2];

        if (upgradeIndex < maxUpgradeLevel)
        {
            if (priceInCoins > 0)
            {
                showInfos[0] = true;
                priceInfos[0].GetComponent<Text>().text = priceInCoins.ToString();
            }
            if (priceInDiamonds > 0)
            {
                showInfos[1] = true;
                priceInfos[1].GetComponent<Text>().text = priceInDiamonds.ToString();

            }
        }
        priceInfos[0].transform.parent.gameObject.SetActive(showInfos[0]);
        priceInfos[1].transform.parent.gameObject.SetActive(showInfos[1]);

    }

    /// <summary>
    /// Level n lights the first n-1 stars, so level 1 lights none and level 4 lights three;
    /// StarGroup needs that many children. No star is turned off. A completed entry also hides the
    /// info-box upgrade button, which OnValueChanged sets again for the selected entry.
    /// </summary>
    public void SetStarNumber(int index)
    {
        int upgradeIndex = int.Parse(upgradeInfo.UpgradeValues[upgradeObjects[index].GetUpgradeName()].ToString());
        upgradeIndex--;
        for (int i = 0; i < upgradeIndex; i++)
        {
            upgradeObjects[index].transform.Find("StarGroup").GetChild(i).transform.Find("StarActive").gameObject.SetActive(true);
        }
        if(upgradeIndex >= (maxUpgradeLevel-1))
        {
            upgradeButton.gameObject.SetActive(false);
            upgradeCompleteCheck.SetActive(true);
            finalUpgradeNotifier.SetActive(true);
        }
    }

    /// <summary>
    /// Runs only if both costs are affordable and the next level lies in 1 to maxUpgradeLevel, so a
    /// completed entry does nothing. The order matters: UpgradeItemDataUpgrades and MakePayment
    /// read currentCoinCost and currentDiamondCost before ChangeSpriteInInfoBox replaces them with
    /// the following level's price.
    /// </summary>
    public void UpradeButton()
    {
        if (SaveManager.HasSufficientCoinsAndDiamonds(currentCoinCost, currentDiamondCost))
        {
            int nextUpgradeIndex = int.Parse(upgradeInfo.UpgradeValues[upgradeObjects[selectionIndex].GetUpgradeName()].ToString());
            nextUpgradeIndex++;
            if (nextUpgradeIndex > 0 && nextUpgradeIndex <= maxUpgradeLevel)
            {
                GamePlayController.Instance.MenuManager.ParticleManager.CreateTheAnimation(ParticleManager.Instance.StarShineParticle, upgradeImage.transform.position, true);
                UpgradeItemDataUpgrades(nextUpgradeIndex);
                MakePayment();
                ChangeSpriteInInfoBox(nextUpgradeIndex);
                SetStarNumber(selectionIndex);
                AchievementUpdateHelper.UpdateUpgradeStars();
            }
        }
        else
        {
            // A coin shortfall shows its popup first; the diamond popup appears only when coins
            // suffice.
            if (!SaveManager.HasSufficientCoins(currentCoinCost))
            {
                GamePlayController.Instance.MenuSystem.ShowPopUp("NoCoinsPopupMenu");
            }
            else if (!SaveManager.HasSufficientDiamonds(currentDiamondCost))
            {
                GamePlayController.Instance.MenuSystem.ShowPopUp("NoDiamondPopupMenu");
            }
        }
    }

    /// <summary>
    /// Saves under a key padded to two digits, so mapID 3 gives "Map03". It then refreshes the
    /// prefabs and adds the costs to item or slot totals. Both currency spends are logged, even
    /// zero ones, and the custom event reports counts that already include this upgrade. The map
    /// info is saved last.
    /// </summary>
    void UpgradeItemDataUpgrades(int upgradeTo)
    {
        upgradeInfo.UpgradeValues[upgradeObjects[selectionIndex].GetUpgradeName()] = upgradeTo;

        SaveManager.SaveMapUpgradeInfo($"Map{GamePlayController.Instance.mapID:D2}", upgradeInfo);

        GamePlayController.Instance.ChangePrefabsOfUpgradable(upgradeObjects[selectionIndex].GetUpgradeName());

        MapInfo mapInfo = GamePlayController.Instance.DataManager.MapInfo;
        string eventName = string.Empty;
        string itemName = string.Empty;
        if (upgradeObjects[selectionIndex].slotObject == SlotType.None)
        {
            mapInfo.UpgradedItemCount += 1;
            mapInfo.SpentCoinsToItemUpgrade += currentCoinCost;
            mapInfo.SpentDiamondsToItemUpgrade += currentDiamondCost;
            eventName = "Upgrade_Item";
            itemName = GamePlayController.Instance.DataManager.GetFoodTypeString(upgradeObjects[selectionIndex].foodObject);
        }
        else
        {
            mapInfo.UpgradedSlotCount += 1;
            mapInfo.SpentCoinsToSlotUpgrade += currentCoinCost;
            mapInfo.SpentDiamondsToSlotUpgrade += currentDiamondCost;
            eventName = "Upgrade_Slot";
            itemName = GamePlayController.Instance.DataManager.GetSlotTypeString(upgradeObjects[selectionIndex].slotObject);
        }

        AnalyticsBroadcaster.LogSpendVirtualCurrency(eventName,
            $"Map{GamePlayController.Instance.mapID:D2}", MoneyType.Coin.ToString(), currentCoinCost);
        AnalyticsBroadcaster.LogSpendVirtualCurrency(eventName,
            $"Map{GamePlayController.Instance.mapID:D2}", MoneyType.Diamond.ToString(), currentDiamondCost);

        AnalyticsBroadcaster.LogCustomEvent(
            "Object_Upg",
            itemName,
            1,
            new Dictionary<string, double>()
            {
                { "Upgrade_To_Level", upgradeTo },
                { MoneyType.Coin.ToString(), this.currentCoinCost },
                { MoneyType.Diamond.ToString(), this.currentDiamondCost },
                { "Item_Upgrades_B4", mapInfo.UpgradedItemCount },
                { "Slot_Upgrades_B4", mapInfo.UpgradedSlotCount },
            },
            new Dictionary<string, string>()
            {
                { "Map_ID", $"Map{GamePlayController.Instance.mapID:D2}" },
            }
        );

        SaveManager.SaveMapInfo($"Map{GamePlayController.Instance.mapID:D2}", "main", mapInfo);
    }

    /// <summary>
    /// DecreaseAndSaveMoney returns early on a zero amount, so a coin-only price leaves diamonds
    /// and their animation untouched.
    /// </summary>
    void MakePayment()
    {
        TopMenuManager.Instance.DecreaseAndSaveMoney(MoneyType.Coin, this.currentCoinCost);
        TopMenuManager.Instance.DecreaseAndSaveMoney(MoneyType.Diamond, this.currentDiamondCost);
    }
}
