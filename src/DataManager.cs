using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One map's data from Resources "Data/MapNN/..." and its saved records. The lists are copies made
/// through the assets' Clone methods, so the loaded assets keep their own lists.
/// </summary>
public class DataManager
{
    private LevelInfo levelInfo;
    private LevelInfoList levelInfoList;
    private ItemInfoList itemInfoList;
    private SlotInfoList slotInfoList;
    private TutorialInfo tutorialInfo;
    private UpgradeInfo upgradeInfo;
    private LevelUnlockInfo levelUnlockInfo;
    private MapInfo mapInfo;
    private FoodTypeMap foodTypeMap;
    private Dictionary<FoodTypeData, LevelBasedInfoItem> levelBasedUpgradeMap;
    private Dictionary<SlotType, int> slotLevelBasedUpgradeMap;
    private Dictionary<SlotType, string> slotTypeMap;

    public LevelInfo LevelInfo => levelInfo;
    public LevelInfoList LevelInfoList => levelInfoList;
    public ItemInfoList ItemInfoList => itemInfoList;
    public SlotInfoList SlotInfoList => slotInfoList;
    public TutorialInfo TutorialInfo => tutorialInfo;
    public UpgradeInfo UpgradeInfo => upgradeInfo;
    public LevelUnlockInfo LevelUnlockInfo => levelUnlockInfo;
    public MapInfo MapInfo => mapInfo;
    public Dictionary<FoodTypeData, LevelBasedInfoItem> LevelBasedUpgradeMap => levelBasedUpgradeMap;
    public Dictionary<SlotType, int> SlotLevelBasedUpgradeMap => slotLevelBasedUpgradeMap;
    public Dictionary<SlotType, string> SlotTypeMap => slotTypeMap;

    public void SetTheData(int mapID)
    {
        levelInfoList = ScriptableObject.CreateInstance<LevelInfoList>();
        levelInfoList.Clone(Load<LevelInfoList>(mapID, "LevelInfoList"));
        itemInfoList = ScriptableObject.CreateInstance<ItemInfoList>();
        itemInfoList.Clone(Load<ItemInfoList>(mapID, "ItemInfoList"));
        slotInfoList = ScriptableObject.CreateInstance<SlotInfoList>();
        slotInfoList.Clone(Load<SlotInfoList>(mapID, "SlotInfoList"));
        tutorialInfo = new TutorialInfo(Load<TutorialInfo>(mapID, "TutorialInfo"));
        foodTypeMap = Load<FoodTypeMap>(mapID, "FoodTypeMap");

        levelBasedUpgradeMap = new Dictionary<FoodTypeData, LevelBasedInfoItem>();
        foreach (LevelBasedInfoItem item in Load<LevelBasedUpgradeInfo>(mapID, "LevelBasedUpgradeInfo").LevelBasedItems)
        {
            levelBasedUpgradeMap[item.ItemType] = item;
        }

        slotLevelBasedUpgradeMap = new Dictionary<SlotType, int>();
        foreach (SlotLevelBasedUpgradeInfoItem item in Load<SlotLevelBasedUpgradeInfo>(mapID, "SlotLevelBasedUpgradeInfo").LevelBasedItems)
        {
            slotLevelBasedUpgradeMap[item.LevelBasedItemName] = item.itemValue;
        }

        slotTypeMap = new Dictionary<SlotType, string>();
        foreach (SlotTypeEntry entry in Load<SlotTypeMap>(mapID, "SlotTypeMap").slotTypeEntries)
        {
            slotTypeMap[entry.slotType] = entry.slotName;
        }

        string mapKey = SaveManager.GetMapKey(mapID);
        int levelCount = levelInfoList.LevelList.Count;

        // A saved record is copied through its clone constructor so foods or slots added to the map
        // since it was saved get level 1.
        UpgradeInfo savedUpgradeInfo = SaveManager.GetMapUpgradeInfo(mapKey);
        upgradeInfo = savedUpgradeInfo == null ? new UpgradeInfo(mapID, 1) : new UpgradeInfo(mapID, savedUpgradeInfo);
        if (savedUpgradeInfo == null)
        {
            SaveManager.SaveMapUpgradeInfo(mapKey, upgradeInfo);
        }

        levelUnlockInfo = SaveManager.GetLevelUnlockInfo(mapKey);
        if (levelUnlockInfo == null)
        {
            levelUnlockInfo = new LevelUnlockInfo(levelCount);
            SaveManager.SaveLevelUnlockInfo(mapKey, levelUnlockInfo);
        }

        mapInfo = SaveManager.GetMapInfo(mapKey, "main");
        if (mapInfo == null)
        {
            mapInfo = new MapInfo(levelCount);
            SaveManager.SaveMapInfo(mapKey, "main", mapInfo);
        }
    }

    public void SetLevelInfo(int levelID)
    {
        // Not a copy: DataChecker's goal edits must reach the list it writes back.
        levelInfo = levelInfoList.LevelList[levelID];
    }

    public void ChangeUpgradeInfo(int mapID)
    {
        upgradeInfo = SaveManager.GetMapUpgradeInfo(SaveManager.GetMapKey(mapID));
    }

    /// <summary>
    /// The prefab name of the food, which is also its localisation term; null when the map has none.
    /// </summary>
    public string GetFoodTypeString(FoodTypeData foodType)
    {
        foreach (FoodTypeEntry entry in foodTypeMap.foodTypeEntries)
        {
            if (entry.foodData == foodType)
            {
                return entry.prefabName;
            }
        }

        return null;
    }

    public string GetSlotTypeString(SlotType slotType)
    {
        slotTypeMap.TryGetValue(slotType, out string slotName);
        return slotName;
    }

    /// <summary>
    /// Level 0 is always open and each later level opens once the one before it has a star.
    /// </summary>
    public int GetLastUnlockedLevelId()
    {
        int[] levelStars = levelUnlockInfo.LevelStars;
        int levelID = 0;
        while (levelID + 1 < levelStars.Length && levelStars[levelID] > 0)
        {
            levelID++;
        }

        return levelID;
    }

    private static T Load<T>(int mapID, string name) where T : Object
    {
        return Resources.Load<T>(string.Format("Data/Map{0:D2}/{1}", mapID, name));
    }
}
