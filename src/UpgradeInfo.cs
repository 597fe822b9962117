/*
 * Upgrade levels for one map, keyed by the enum name of each food or slot type. FillUpgradeValues
 * loads three Resources assets for the map, adds any missing key at the given level, then raises
 * slot levels to each slot's start value. Keys already present are never lowered.
 */
using Newtonsoft.Json;
using System;

[Serializable]
public class UpgradeInfo
{
    [JsonProperty("upgV")]
    public SerializableDictionary<string, int> UpgradeValues;

    /// <summary>
    /// Parameterless constructor for deserialization; UpgradeValues stays null until the JSON fills
    /// it.
    /// </summary>
    public UpgradeInfo() { }

    public UpgradeInfo(int mapID, int upgradeLevel)
    {
        UpgradeValues = new SerializableDictionary<string, int>();
        FillUpgradeValues(mapID, upgradeLevel);
    }

    /// <summary>
    /// Copies the existing values, then adds any food or slot missing for this map at level 1 and
    /// applies slot start floors.
    /// </summary>
    public UpgradeInfo(int mapID, UpgradeInfo cloneFrom)
    {
        UpgradeValues = new SerializableDictionary<string, int>(cloneFrom.UpgradeValues);
        FillUpgradeValues(mapID, 1);
    }

    public void FillUpgradeValues(int mapID, int upgradeLevel)
    {
        // The map ID is zero-padded to two digits, so map 3 loads "Data/Map03/FoodTypeMap". A
        // missing asset leaves foodMap null and the loop throws.
        FoodTypeMap foodMap = (FoodTypeMap)UnityEngine.Resources.Load(string.Format("Data/Map{0:D2}/FoodTypeMap", mapID));
        foreach(FoodTypeEntry foodEntry in foodMap.foodTypeEntries)
        {
            if (!UpgradeValues.ContainsKey(foodEntry.foodData.ToString()))
                UpgradeValues.Add(foodEntry.foodData.ToString(), upgradeLevel);
        }

        SlotTypeMap slotMap = (SlotTypeMap)UnityEngine.Resources.Load(string.Format("Data/Map{0:D2}/SlotTypeMap", mapID));
        foreach(SlotTypeEntry slotEntry in slotMap.slotTypeEntries)
        {
            if (!UpgradeValues.ContainsKey(slotEntry.slotType.ToString()))
                UpgradeValues.Add(slotEntry.slotType.ToString(), upgradeLevel);
        }

        // This pass only raises existing slot keys. For example, a slot stored at 1 with a start
        // value of 3 becomes 3, while one at 5 stays 5.
        SlotUpgradeStartMap slotUpgradeMap = (SlotUpgradeStartMap)UnityEngine.Resources.Load(string.Format("Data/Map{0:D2}/SlotUpgradeStartMap", mapID));
        foreach(SlotUpgradeStartInfo slotUpgradeStartInfo in slotUpgradeMap.slotUpgradeEntries)
        {
            if (UpgradeValues.ContainsKey(slotUpgradeStartInfo.slotType.ToString()))
            {
                UpgradeValues[slotUpgradeStartInfo.slotType.ToString()] = Math.Max(UpgradeValues[slotUpgradeStartInfo.slotType.ToString()], slotUpgradeStartInfo.slotStartId);
            }
        }
    }
}
