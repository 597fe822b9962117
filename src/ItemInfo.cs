/*
 * Price and upgrade data for one food type, held as int lists. DataChecker indexes FirstDetail by
 * upgrade level.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using System;

[Serializable]
public class ItemInfo
{
    // This is for non-differentiated foods like Erik Mama and Tapioca
    public bool isNonUgradable;

	public FoodTypeData ItemFoodType;
    public List<FoodTypeData> upgradeTogetherList;

    /// <summary>
    /// DataChecker reads this by upgrade level and uses entries 0 and 3 as price borders, so it
    /// needs at least four entries.
    /// </summary>
    public List<int> FirstDetail;
    public List<int> SecondDetail;
    public List<int> PriceInCoins;
    public List<int> PriceInDiamonds;

    /// <summary>
    /// Defaults the type to Garbage and leaves every list null; the lists must be assigned before
    /// any indexing.
    /// </summary>
    public ItemInfo()
    {
        ItemFoodType.foodTypePart1 = FoodType_Part1.Garbage;
        FirstDetail = null;
        SecondDetail = null;
        PriceInCoins = null;
        PriceInDiamonds = null;
    }

    /// <summary>
    /// Copies the type value and gives each of the four int lists its own copy. All four must be
    /// non-null in the source.
    /// </summary>
    public ItemInfo(ItemInfo cloneFrom)
    {
        ItemFoodType = cloneFrom.ItemFoodType;
        FirstDetail = new List<int>(cloneFrom.FirstDetail);
        SecondDetail = new List<int>(cloneFrom.SecondDetail);
        PriceInCoins = new List<int>(cloneFrom.PriceInCoins);
        PriceInDiamonds = new List<int>(cloneFrom.PriceInDiamonds);
    }
}
