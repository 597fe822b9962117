/*
 * Unity UI panel for checking and tuning level data. Dropdowns pick the map, level, item upgrade
 * level and difficulty, and input fields set the tip, miss and goal values. Any selection change
 * runs ChangeLevelID, then CheckPriceInfos, which sums item prices over the level's customer
 * orders in CalculatePriceInfos and shows them in UpdateVisuals. CalculatePriceInfos also
 * refreshes the two border fields that ChangeGoalInData uses as goal limits, so a level's totals
 * must be computed before its goal changes. Goal edits end in SaveChanges, which writes the
 * current map's level list as JSON. CheckTheData walks every map and level, logging data errors.
 */
using System;
using System.Collections.Generic; 
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;
using UnityEngine.UI;

public class DataChecker : MonoBehaviour
{
    /// <summary>
    /// Built in Awake, before any handler runs; the handlers read its LevelInfo, LevelInfoList,
    /// ItemInfoList and LevelBasedUpgradeMap.
    /// </summary>
    private DataManager dataManager;
    /// <summary>
    /// Used by index: 0 is the map, 1 the level, 2 the item upgrade level and 3 the difficulty. The
    /// indexes follow the order in which GetComponentsInChildren returns them from the child
    /// hierarchy.
    /// </summary>
    private DropdownType[] dropdowns;
    /// <summary>
    /// Nine texts: 0-2 hold the worst, average and best totals, 3-5 the same totals after removing
    /// the miss share, and 6-8 the goal and its second and third star thresholds.
    /// </summary>
    private PriceInfoText[] priceInfos;
    /// <summary>
    /// Index 0 is the tip field, 1 the miss field, and 2 the goal field that ChangeGoal reads and
    /// UpdateVisuals rewrites.
    /// </summary>
    private InputFieldType[] inputFieldTypes;
    private Toggle writeDataToggle;

    /// <summary>
    /// 1-based (the dropdown index plus one), used in log lines and in the save path.
    /// </summary>
    private int mapID;
    /// <summary>
    /// 0-based dropdown index, shown and logged as levelID + 1.
    /// </summary>
    private int levelID;
    private int itemUpgradeLevel;
    private int difficultyLevel;
    private bool isWriteDataOn;

    private float missPercentage;
    private float tipPercentage;
    /// <summary>
    /// Fixed miss share taken off the lower border, whatever the miss field holds.
    /// </summary>
    private float maxMissPercentage = 0.4f;
    private float initialMissPercentage = 0.25f; 
    private float initialTipPercentage = 0.25f;

    /// <summary>
    /// Goal limits for ChangeGoalInData. Every CalculatePriceInfos run overwrites them, so they
    /// belong to the last level computed.
    /// </summary>
    private int totalPriceWorstBorder;
    private int totalPriceBestBorder;

    public Text warningText;
    public Text levelText;
    public Text customerText;

    void Awake()
    {
        dataManager = new DataManager();
        dropdowns = GetComponentsInChildren<DropdownType>();
        priceInfos = GetComponentsInChildren<PriceInfoText>();
        inputFieldTypes = GetComponentsInChildren<InputFieldType>();
        writeDataToggle = GetComponentInChildren<Toggle>();
    }

    // Start is called before the first frame update
    void Start()
    {
        tipPercentage = initialTipPercentage; // Gets Base Tip Percentage
        inputFieldTypes[0].InputField.text = tipPercentage.ToString(); // Inits tip field at base value.
        // Listeners are added only after the fields are filled, so writing the initial text does
        // not run the handlers.
        inputFieldTypes[0].InputField.onValueChanged.AddListener(ChangeTipAmount);

        missPercentage = initialMissPercentage; // Gets Base Miss Percentage
        inputFieldTypes[1].InputField.text = missPercentage.ToString(); // Inits miss field at base value.
        inputFieldTypes[1].InputField.onValueChanged.AddListener(ChangeMissPercentage);

        // Map index 0 becomes mapID 1 and loads its data. The dropdown listeners are added below,
        // so these first calls do not also fire through them.
        ChangeMapID(0);
        ChangeLevelID(0);
        itemUpgradeLevel = 0;
        difficultyLevel = 0;
        isWriteDataOn = false;

        // From here on, setting a dropdown's value in code, as ChangeMapID, NextLevel and
        // PrevLevel do, runs these handlers whenever the value changes.
        dropdowns[0].Dropdown.onValueChanged.AddListener(ChangeMapID);
        dropdowns[1].Dropdown.onValueChanged.AddListener(ChangeLevelID);
        dropdowns[2].Dropdown.onValueChanged.AddListener(ChangeUpgradeLevel);
        dropdowns[3].Dropdown.onValueChanged.AddListener(ChangeDifficulty);
        writeDataToggle.onValueChanged.AddListener(ChangeWriteData);
    }

    /// <summary>
    /// Loads the chosen map's data, then moves the level dropdown back to 0. If the dropdown was on
    /// another level, that assignment already runs ChangeLevelID through its listener. The explicit
    /// call covers the case where it was already 0 and no event fires, so the totals always match
    /// the new map.
    /// </summary>
    private void ChangeMapID(int dropdownIndex)
    {
        mapID = dropdownIndex + 1;
        dataManager.SetTheData(mapID);
        dropdowns[1].Dropdown.value = 0;
        ChangeLevelID(0);
    }

    /// <summary>
    /// Selects a level of the loaded map and recomputes the totals and texts. It does not move the
    /// dropdown, so loops that call it directly leave the shown selection as it was.
    /// </summary>
    private void ChangeLevelID(int dropdownIndex)
    {
        levelID = dropdownIndex;
        dataManager.SetLevelInfo(levelID);
        CheckPriceInfos(dataManager.LevelInfo);
    }

    /// <summary>
    /// Moves the level dropdown; its listener then calls ChangeLevelID, which keeps the dropdown
    /// and levelID in step.
    /// </summary>
    public void NextLevel()
    {
        dropdowns[1].Dropdown.value = levelID + 1;
    }

    public void PrevLevel()
    {
        dropdowns[1].Dropdown.value = levelID - 1;
    }

    /// <summary>
    /// The upgrade index is used directly as the FirstDetail index when summing prices, so it must
    /// stay within that list.
    /// </summary>
    private void ChangeUpgradeLevel(int upgradeLevel)
    {
        itemUpgradeLevel = upgradeLevel;
        ReCalculatePriceInfos();
    }

    /// <summary>
    /// Only stored here; ChangeAllOfTheGoals reads it to shape the per-level goal parameters.
    /// </summary>
    private void ChangeDifficulty(int difficulty)
    {
        difficultyLevel = difficulty;
    }

    /// <summary>
    /// Decides whether ChangeAllOfTheGoals writes its computed goals or only logs them.
    /// </summary>
    private void ChangeWriteData(bool writeData)
    {
        isWriteDataOn = writeData;
    }

    /// <summary>
    /// Keeps the last valid value on bad input. It does not recompute, so a new share shows only on
    /// the next recalculation; ChangeTipAmount behaves the same way.
    /// </summary>
    public void ChangeMissPercentage(string s)
    {
        float tempPer = ChangeValueWithString(s);

        if (tempPer > 0)
        {
            missPercentage = tempPer;
        }
    }

    public void ChangeTipAmount(string s)
    {
        float tempTip = ChangeValueWithString(s);

        if (tempTip > 0)
        {
            tipPercentage = tempTip;
        }
    }

    /// <summary>
    /// Parses with the current culture, the same one Start uses when writing the initial text, and
    /// returns -1 for anything not strictly between 0 and 1. For example "0.3" gives 0.3, while
    /// "0", "1", "30" or unparseable text give -1, which the callers ignore.
    /// </summary>
    public float ChangeValueWithString(string s)
    {
        float percentage = -1;
        double parsedValue = 0;
        double.TryParse(s, out parsedValue);
        if (parsedValue > 0 && parsedValue < 1)
        {
            percentage = (float)parsedValue;
        }

        return percentage;
    }

    public void ReCalculatePriceInfos()
    {
        CheckPriceInfos(dataManager.LevelInfo);
    }

    /// <summary>
    /// Runs the price sum with the panel's current upgrade level and tip, then shows the results
    /// using the current miss share and the level's goal and star ratios.
    /// </summary>
    private void CheckPriceInfos(LevelInfo levelInfo)
    {
        int totalPriceWorst = 0;
        int totalPriceAverage = 0;
        int totalPriceBest = 0;
        
        CalculatePriceInfos(levelInfo, itemUpgradeLevel, tipPercentage, out totalPriceWorst, out totalPriceAverage, out totalPriceBest);
        UpdateVisuals(totalPriceWorst, totalPriceAverage, totalPriceBest, levelInfo.goalPrice, levelInfo.CustomerDatas.Count, missPercentage, levelInfo.secondStarRatio, levelInfo.thirdStarRatio);
    }

    /// <summary>
    /// For every food type of every accepted item of every customer, adds the FirstDetail entry of
    /// the first ItemInfo with an equal ItemFoodType; types with no match add nothing. The worst
    /// total uses the given upgrade level, but the borders always use entries 0 and 3, so every
    /// matched FirstDetail needs at least four entries.
    /// </summary>
    private void CalculatePriceInfos(LevelInfo levelInfo, int itemUpgradeLevel, float tipPercentage, out int totalPriceWorst, out int totalPriceAverage, out int totalPriceBest)
    {
        totalPriceWorst = 0;
        totalPriceAverage = 0;
        totalPriceBest = 0;
        totalPriceWorstBorder = 0; // Resetted in every time.
        totalPriceBestBorder = 0; // Resetted in every time.
        for (int i = 0; i < levelInfo.CustomerDatas.Count; i++)
        {
            List<ItemData> curItemList = levelInfo.CustomerDatas[i].AcceptedItems;
            for (int j = 0; j < curItemList.Count; j++)
            {
                if(curItemList[j].NewItemTypesEnum != null)
                {
                    for (int k = 0; k < curItemList[j].NewItemTypesEnum.Count; k++)
                    {
                        if (dataManager.ItemInfoList != null)
                        {
                            // The break keeps only the first matching entry, so a duplicated item
                            // type in the list is counted once.
                            foreach (ItemInfo itemInfo in dataManager.ItemInfoList.ItemInfos)
                            {
                                if(itemInfo.ItemFoodType == curItemList[j].NewItemTypesEnum[k])
                                {
                                    totalPriceWorst += itemInfo.FirstDetail[itemUpgradeLevel];
                                    totalPriceWorstBorder += itemInfo.FirstDetail[0];
                                    totalPriceBestBorder += itemInfo.FirstDetail[3];
                                    break;
                                }
                            }
                        }
                        else
                        {
                            Debug.LogError(" There is a problem with ItemInfoList Data") ;
                        }
                    }
                }
            }
        }

        // Worked example: FirstDetail[0] summing to 80 and [3] to 200 with tip 0.25 give borders
        // 48 (80 × 0.6, truncated) and 300 (200 × 1.5). A worst total of 100 gives an average of
        // 125 and a best of 150, both rounded up.
        totalPriceWorstBorder = (int)(totalPriceWorstBorder * (1 - maxMissPercentage));
        totalPriceBestBorder = (int)(totalPriceBestBorder * (1 + 2 * tipPercentage));
        totalPriceAverage = Mathf.CeilToInt(totalPriceWorst * (1 + tipPercentage));
        totalPriceBest = Mathf.CeilToInt(totalPriceWorst * (1 + tipPercentage * 2));
    }

    private void UpdateVisuals(int totalPriceWorst, int totalPriceAverage, int totalPriceBest, int goalPrice, int customerCount, float missPercentage, float secondStarRatio, float thirdStarRatio)
    {
        priceInfos[0].GetComponent<Text>().text = totalPriceWorst.ToString();
        priceInfos[1].GetComponent<Text>().text = totalPriceAverage.ToString();
        priceInfos[2].GetComponent<Text>().text = totalPriceBest.ToString();

        // Slots 3-5 take the miss share off each total and round up. With miss 0.25, a best total
        // of 150 shows 113 (112.5 rounded up).
        priceInfos[3].GetComponent<Text>().text = Mathf.CeilToInt(totalPriceWorst * (1 - missPercentage)).ToString();
        priceInfos[4].GetComponent<Text>().text = Mathf.CeilToInt(totalPriceAverage * (1 - missPercentage)).ToString();
        priceInfos[5].GetComponent<Text>().text = Mathf.CeilToInt(totalPriceBest * (1 - missPercentage)).ToString();

        priceInfos[6].GetComponent<Text>().text = goalPrice.ToString();
        // Star thresholds are goal × ratio, rounded up: goal 97 with ratios 1.3 and 1.6 gives 127
        // and 156.
        priceInfos[7].GetComponent<Text>().text = Mathf.CeilToInt(goalPrice * secondStarRatio).ToString();
        priceInfos[8].GetComponent<Text>().text = Mathf.CeilToInt(goalPrice * thirdStarRatio).ToString();

        customerText.text = customerCount.ToString();
        levelText.text = (levelID + 1).ToString();
        // Rewrites the goal field with the stored goal, so a rejected edit snaps back on the next
        // refresh.
        inputFieldTypes[2].InputField.text = goalPrice.ToString();

        if (warningText != null)
        {
            // Warns when even the best total misses the third star; with the numbers above, a best
            // of 150 is below 156, so the warning shows.
            if (totalPriceBest < Mathf.CeilToInt(goalPrice * thirdStarRatio))
            {
                warningText.gameObject.SetActive(true);
            }
            else
            {
                warningText.gameObject.SetActive(false);
            }
        }
    }

    public void ChangeGoal()
    {
        // If the text does not parse, int.TryParse sets newGoal to 0, which then fails the
        // lower-border check unless that border is negative. The borders come from the level last
        // computed.
        int newGoal = dataManager.LevelInfo.goalPrice;
        int.TryParse(inputFieldTypes[2].InputField.text, out newGoal);
        ChangeGoalInData(newGoal, dataManager.LevelInfo.thirdStarRatio);
        ReCalculatePriceInfos();
    }

    /// <summary>
    /// Accepts a goal only if it differs from the stored one, exceeds the lower border and keeps
    /// goal × third-star ratio under the upper border. With borders 48 and 300 and ratio 1.6, 150
    /// passes (240), while 200 (320) and 40 fail. SaveChanges runs either way.
    /// </summary>
    private void ChangeGoalInData(int newGoal, float thirdStarRatio)
    {
        if (newGoal != dataManager.LevelInfo.goalPrice && newGoal > totalPriceWorstBorder && newGoal * thirdStarRatio < totalPriceBestBorder)
        {
            dataManager.LevelInfo.goalPrice = newGoal;
        }
        else
        {
            Debug.Log(string.Format("Min: {0:D2} Max: {1:D2} - New Goal: {2:D2}.", totalPriceWorstBorder, totalPriceBestBorder, newGoal));
        }

        SaveChanges();
    }

    /// <summary>
    /// Walks every map index and, within each map, the level indexes up to the level dropdown's
    /// dropdownCount, running both checks. ChangeLevelID refreshes the panel at each step and sets
    /// the levelID used in the log lines. The map dropdown is never moved. Afterwards, mapID - 1
    /// turns the saved 1-based id back into an index, and the level is restored through both the
    /// dropdown and a direct call, because ChangeMapID resets the level to 0.
    /// </summary>
    public void CheckTheData()
    {
        // Check Levels for errors
        int tempMapID = mapID;
        int tempLevelID = levelID;

        for (int i = 0; i < dropdowns[0].dropdownCount; i++)
        {
            ChangeMapID(i);
            for (int j = 0; j < dropdowns[1].dropdownCount; j++)
            {
                ChangeLevelID(j);
                CheckLevelDataForError(dataManager.LevelInfo);
                ItemDataControl(dataManager.LevelInfo);
            }
        }

        ChangeMapID(tempMapID - 1);
        dropdowns[1].Dropdown.value = tempLevelID;
        ChangeLevelID(tempLevelID);
    }

    /// <summary>
    /// Flags each customer whose creation time is lower than the previous customer's; equal times
    /// pass. Times 5 then 3 log customer 2. Lists with fewer than two customers are never flagged.
    /// </summary>
    private void CheckLevelDataForError(LevelInfo levelInfo)
    {
        // Creation Time Check
        for (int i = 1; i < levelInfo.CustomerDatas.Count; i++)
        {
            if(levelInfo.CustomerDatas[i].CustomerCreationTime < levelInfo.CustomerDatas[i-1].CustomerCreationTime)
            {
                Debug.Log(string.Format("Error: Level{0:D2} - Customer{1:D2} has error of NON-INCREASING Customer Time.", levelID + 1, i + 1));
            }
        }
    }

    /// <summary>
    /// Checks each accepted item's type list. A plate (BurnablePlate or HotPlate) in first place
    /// must be followed by a Food whose level value does not exceed the 1-based level number. A
    /// non-plate first item must be alone and must be a Drink, ReadyToServe or SideFood. Null or
    /// empty lists are skipped.
    /// </summary>
    private void ItemDataControl(LevelInfo levelInfo)
    {
        for (int i = 0; i < levelInfo.CustomerDatas.Count; i++)
        {
            List<ItemData> curItemList = levelInfo.CustomerDatas[i].AcceptedItems;
            for (int j = 0; j < curItemList.Count; j++)
            {
                if (curItemList[j].NewItemTypesEnum != null && curItemList[j].NewItemTypesEnum.Count > 0)
                {
                    if (curItemList[j].NewItemTypesEnum[0].foodTypePart1 == FoodType_Part1.BurnablePlate || curItemList[j].NewItemTypesEnum[0].foodTypePart1 == FoodType_Part1.HotPlate)
                    {
                        // Cannot Alone
                        if(curItemList[j].NewItemTypesEnum.Count <= 1)
                        {
                            Debug.Log(string.Format("Error: Only Plate Ordered. Map{0:D2} - Level{1:D2} - Customer{2:D2} => FoodTypes - {3}", mapID, levelID + 1, i + 1, curItemList[j].NewItemTypesEnum[0]));
                        }
                        else if (curItemList[j].NewItemTypesEnum[1].foodTypePart1 == FoodType_Part1.Food) // That must be a meal with plate
                        {
                            // Food is more than available
                            int itemValue = 0;
                            dataManager.LevelBasedUpgradeMap.TryGetValue(curItemList[j].NewItemTypesEnum[1], out LevelBasedInfoItem levelBasedInfoItem);
                            // When the lookup yields no entry, itemValue stays 0, which never
                            // exceeds levelID + 1. With levelID 3 (Level04), an itemValue of 5 is
                            // logged.
                            if(levelBasedInfoItem != null)
                            {
                                itemValue = levelBasedInfoItem.itemValue;
                            }
                            if(itemValue > levelID + 1)
                            {
                                Debug.Log(string.Format("Error: Plate do not any usable item for plate.. Map{0:D2} - Level{1:D2} - Customer{2:D2} => FoodTypes - {3}", mapID, levelID + 1, i + 1, curItemList[j].NewItemTypesEnum[0]));
                            }
                        }
                        else
                        {
                            Debug.Log(string.Format("Error: Plate do not have main food. Map{0:D2} - Level{1:D2} - Customer{2:D2} => FoodTypes - {3}", mapID, levelID + 1, i + 1, curItemList[j].NewItemTypesEnum[0]));
                        }
                    }
                    else if (curItemList[j].NewItemTypesEnum.Count > 1)
                    {
                        Debug.Log(string.Format("Error: Single Item Ordered with others. Map{0:D2} - Level{1:D2} - Customer{2:D2} => FoodTypes - {3}, {4}", mapID, levelID + 1, i + 1, curItemList[j].NewItemTypesEnum[0], curItemList[j].NewItemTypesEnum[1]));
                    }
                    else if (!(curItemList[j].NewItemTypesEnum[0].foodTypePart1 == FoodType_Part1.Drink || 
                        curItemList[j].NewItemTypesEnum[0].foodTypePart1 == FoodType_Part1.ReadyToServe ||
                        curItemList[j].NewItemTypesEnum[0].foodTypePart1 == FoodType_Part1.SideFood
                        ))
                    {
                        Debug.Log(string.Format("Error: Non-Single item ordered alone. Map{0:D2} - Level{1:D2} - Customer{2:D2} => FoodType - {3}", mapID, levelID + 1, i + 1, curItemList[j].NewItemTypesEnum[0]));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Recomputes goals for every level of the current map only. It selects each level with
    /// ChangeLevelID, so dataManager.LevelInfo is the level passed in, which is the one
    /// ChangeGoalInData edits. The level dropdown is not moved, and the previous level is
    /// reselected at the end.
    /// </summary>
    public void ChangeAllOfTheGoals()
    {
        // Change the goals in all the list
        int tempLevelID = levelID;

        for (int j = 0; j < dropdowns[1].dropdownCount; j++)
        {
            ChangeLevelID(j);
            // With difficulty d and level index n: miss share 0.4 - 0.01d - 0.001(d+1)n, tip 0.02d
            // + 0.01n, third-star ratio 1.2 - 0.02d + 0.001(d+1)n, upgrade interval 10. For d = 0
            // and n = 5 this gives miss 0.395, tip 0.05 and ratio 1.205.
            CalculateGoalOfTheLevel(dataManager.LevelInfo, levelID, 
                                    0.4f - 0.01f * difficultyLevel, (-0.001f) * (difficultyLevel+1), // Miss Percentage
                                    difficultyLevel * 0.02f, 0.01f,  // Tip Percentage
                                    1.2f - difficultyLevel * 0.02f, 0.001f * (difficultyLevel+1), // Star Rations
                                    10, difficultyLevel); // Max level difficulty - Upgrade Levels
        }

        ChangeLevelID(tempLevelID);
    }

    /// <summary>
    /// Builds level-specific shares from start values plus per-level steps, picks an upgrade level,
    /// sums prices with them, and sets the goal so that goal × third-star ratio covers the average
    /// total after misses, rounded up to a multiple of 5. The CalculatePriceInfos call also resets
    /// the borders, so ChangeGoalInData judges the new goal against this level's values.
    /// </summary>
    private void CalculateGoalOfTheLevel(LevelInfo levelInfo, int curLevelID, float startMissPercentage, float missIncreaseAmount,  float startTipPercentage,  float tipIncreaseAmount, float starValueStart, float starIncreaseAmount, int upgradeLevelChangeInterval, int difficulty)
    {
        int totalPriceWorst = 0;
        int totalPriceAverage = 0;
        int totalPriceBest = 0;

        float curLevelMissPercentage = curLevelID * missIncreaseAmount + startMissPercentage;
        float curLevelTipPercentage = curLevelID * tipIncreaseAmount + startTipPercentage;
        float curLevelThirdStar = curLevelID * starIncreaseAmount + starValueStart;

        int curUpgradeLevel = 0;

        // Learn Current Item Upgrade Level
        if (difficulty < 2) // If 0 or 1
        {
            // Difficulty 0 or 1 with interval 10: levels 0-9 use upgrade 0, 10-19 use 1, and so on
            // up to 30-39 using 3, then it wraps back to 0 at 40.
            curUpgradeLevel = (curLevelID / upgradeLevelChangeInterval) % 4;
        }
        else if (curLevelID < 10) // Levels < 11
        {
            // Higher difficulty, first ten levels: interval / 2 is 5, so levels 0-4 use upgrade 0
            // and 5-9 use 1. The interval must be at least 2 for this divisor to be non-zero.
            curUpgradeLevel = (curLevelID / (upgradeLevelChangeInterval/2)) % 2;
        }
        else // Levels > 10
        {
            // Later levels alternate every 2 × interval, which is 20: levels 10-19 use 2, 20-39
            // use 3 and 40-59 use 2.
            curUpgradeLevel = (curLevelID / (upgradeLevelChangeInterval * 2)) % 2 + 2;
        }

        CalculatePriceInfos(levelInfo, curUpgradeLevel, curLevelTipPercentage, out totalPriceWorst, out totalPriceAverage, out totalPriceBest);

        // Example: average 233, miss 0.4 and ratio 1.2 give 233 × 0.6 = 139.8, then / 6 = 23.3,
        // rounded up to 24, times 5 = 120. Since 120 × 1.2 = 144, the goal covers 139.8.
        int newGoal = Mathf.CeilToInt(totalPriceAverage * (1 - curLevelMissPercentage) / (curLevelThirdStar * 5)) * 5;

        Debug.Log(string.Format("Level{0:D2} Goal: {1:D2} - New Goal: {2:D2}.", curLevelID + 1, levelInfo.goalPrice, newGoal));
        // With the toggle off the goal is only logged. With it on, ChangeGoalInData may store it,
        // and SaveChanges writes the file on every call.
        if (isWriteDataOn)
        {
            ChangeGoalInData(newGoal, levelInfo.thirdStarRatio);
        }
    }

    private void ChangeRatiosInData(float ratio)
    {
        dataManager.LevelInfo.secondStarRatio = 1 + ratio;
        dataManager.LevelInfo.thirdStarRatio = 1 + 2 * ratio;
    }

    public void ChangeAllTimesInLevelInfoList()
    {
    }

    public void SaveChanges()
    {
        // The edited LevelInfo objects are the loaded asset's own, so the file is written from the
        // same list under the Resources folder that the loader reads.
        LevelInfoListSerializable levelInfoListSerializable = new LevelInfoListSerializable { LevelList = dataManager.LevelInfoList.LevelList };
        // mapID 3 gives Data/Map03/LevelInfoList.json. File.WriteAllText replaces any existing
        // file and fails if the folder is missing.
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", string.Format("Data/Map{0:D2}/LevelInfoList.json", mapID));
        // StringEnumConverter writes enum fields, such as the food type parts, as names rather
        // than numbers.
        File.WriteAllText(path, JsonConvert.SerializeObject(levelInfoListSerializable, Formatting.Indented, new StringEnumConverter()));
    }
}
