/*
 * Serializable per-map progress and spending counters, stored in JSON under short property names.
 * Both constructors zero every counter and create a four-slot star array with levels counted at
 * index 0. The int constructor takes the level count and can pre-unlock levels when test options
 * are on.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;

[Serializable]
public class MapInfo
{
	[JsonProperty("compLvlCt")]
    public int CompletedLevelCount;
	[JsonProperty("tStarCt")]
    public int TotalStarCount;
	/// <summary>
	/// Four slots. A new map puts its level count in index 0; the test branch moves levels to index
	/// 1 and adds the same number to TotalStarCount.
	/// </summary>
	[JsonProperty("starCtLvls")]
    public int[] StarCountForLevels;
	[JsonProperty("tServCus")]
    public int TotalServedCustomers;
	[JsonProperty("earnedMoney")]
    public int EarnedMoney;

    // Spent Money At This Map
	[JsonProperty("spentCSUpg")]
    public int SpentCoinsToSlotUpgrade;
	[JsonProperty("spentCIUpg")]
    public int SpentCoinsToItemUpgrade;
	[JsonProperty("spentDSUpg")]
    public int SpentDiamondsToSlotUpgrade;
	[JsonProperty("spentDIUpg")]
    public int SpentDiamondsToItemUpgrade;

    // Upgrade Counts
	[JsonProperty("upgSCt")]
    public int UpgradedSlotCount;
	[JsonProperty("upgICt")]
    public int UpgradedItemCount;

    /// <summary>
    /// Parameterless form; it places 40 at index 0 instead of a passed count.
    /// </summary>
    public MapInfo()
    {
        CompletedLevelCount = 0;
        TotalStarCount = 0;
        StarCountForLevels = new int[4];
        StarCountForLevels[0] = 40;
        TotalServedCustomers = 0;
        EarnedMoney = 0;

        SpentCoinsToSlotUpgrade = 0;
        SpentCoinsToItemUpgrade = 0;
        SpentDiamondsToSlotUpgrade = 0;
        SpentDiamondsToItemUpgrade = 0;
        UpgradedSlotCount = 0;
        UpgradedItemCount = 0;
    }

    public MapInfo(int levelCount)
    {
        CompletedLevelCount = 0;
        TotalStarCount = 0;
        StarCountForLevels = new int[4];
        StarCountForLevels[0] = levelCount;
        TotalServedCustomers = 0;
        EarnedMoney = 0;

        SpentCoinsToSlotUpgrade = 0;
        SpentCoinsToItemUpgrade = 0;
        SpentDiamondsToSlotUpgrade = 0;
        SpentDiamondsToItemUpgrade = 0;
        UpgradedSlotCount = 0;
        UpgradedItemCount = 0;

        // Runs only when both tester flags are set. For example, 50 levels become 5 at index 0 and
        // 45 at index 1, with TotalStarCount 45.
        if (TesterOptions.IsTestActive && TesterOptions.UnlockTheLevels)
        {
            StarCountForLevels[0] = levelCount / 10;
            StarCountForLevels[1] = levelCount * 9 /10;
            TotalStarCount = levelCount * 9 / 10;
        }
    }

}
