/*
 * Serializable level data: an ordered list of customers, each with a creation time and the items
 * it accepts, plus a goal price and second and third star ratios. The copy constructors copy down
 * the chain from LevelInfo to CustomerData to ItemData, giving each level its own lists.
 * ItemData's copy still shares its ItemTypeGroup objects with the source. SearchItemInExtas finds
 * an extra group by its first food type.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using System;

[Serializable]
public class LevelInfo
{
	[Space(2)]
	public List<CustomerData> CustomerDatas;

	/// <summary>
	/// Base score. DataChecker shows goal × secondStarRatio and goal × thirdStarRatio, rounded up,
	/// as the star thresholds.
	/// </summary>
	public int goalPrice; 

    public float secondStarRatio;
    public float thirdStarRatio;

    /// <summary>
    /// Defaults are no customers, goal 0 and ratios 1.3 and 1.6; with those ratios, goal 97 would
    /// need 127 and 156.
    /// </summary>
    public LevelInfo()
    {
		CustomerDatas = null;
		goalPrice = 0;

        secondStarRatio = 1.3f;
        thirdStarRatio = 1.6f;
    }

	/// <summary>
	/// Copies each customer through CustomerData's copy constructor; the source's CustomerDatas
	/// must be non-null.
	/// </summary>
	public LevelInfo(LevelInfo cloneFrom)
	{
		CustomerDatas = new List<CustomerData>(cloneFrom.CustomerDatas.Count);
		for (int i = 0; i < cloneFrom.CustomerDatas.Count; i++)
		{
            CustomerDatas.Add(new CustomerData(cloneFrom.CustomerDatas[i]));
		}

		goalPrice = cloneFrom.goalPrice;
        secondStarRatio = cloneFrom.secondStarRatio;
        thirdStarRatio = cloneFrom.thirdStarRatio;
    }
}

[Serializable]
public class CustomerData
{
    /// <summary>
    /// DataChecker expects these times not to decrease from one customer to the next.
    /// </summary>
    [Space(1)]
    public float CustomerCreationTime;

    [Space(3)]
    public List<ItemData> AcceptedItems;

    public CustomerData()
    {
        AcceptedItems = null;
        CustomerCreationTime = 0;
    }

    /// <summary>
    /// Copies each accepted item through ItemData's copy constructor; AcceptedItems must be
    /// non-null in the source.
    /// </summary>
    public CustomerData(CustomerData cloneFrom)
    {
        AcceptedItems = new List<ItemData>(cloneFrom.AcceptedItems.Count);
        for (int i = 0; i < cloneFrom.AcceptedItems.Count; i++)
        {
            AcceptedItems.Add(new ItemData(cloneFrom.AcceptedItems[i]));
        }
        CustomerCreationTime = cloneFrom.CustomerCreationTime;
    }
}

[Serializable]
public class ItemData
{
    /// <summary>
    /// Ordered food types of one accepted item. DataChecker reads index 0 as the plate or single
    /// item and index 1 as the plate's food.
    /// </summary>
    public List<FoodTypeData> NewItemTypesEnum;
    public List<ItemTypeGroup> ExtraItemTypeGroups;

    public ItemData()
    {
        ExtraItemTypeGroups = null;
        NewItemTypesEnum = null;
    }

    /// <summary>
    /// FoodTypeData is a struct, so the new type list holds its own values, while
    /// ExtraItemTypeGroups gets a new list of the same group objects. Both source lists must be
    /// non-null.
    /// </summary>
    public ItemData(ItemData cloneFrom)
    {
        NewItemTypesEnum = new List<FoodTypeData>();
        NewItemTypesEnum.AddRange(cloneFrom.NewItemTypesEnum);
        for (int i = 0; i < cloneFrom.NewItemTypesEnum.Count; i++)
        {
            NewItemTypesEnum[i] = cloneFrom.NewItemTypesEnum[i];
        }

        ExtraItemTypeGroups = new List<ItemTypeGroup>();
        ExtraItemTypeGroups.AddRange(cloneFrom.ExtraItemTypeGroups);
        for (int i = 0; i < cloneFrom.ExtraItemTypeGroups.Count; i++)
        {
            ExtraItemTypeGroups[i] = cloneFrom.ExtraItemTypeGroups[i];
        }
    }

    /// <summary>
    /// Returns the index of the first extra group whose first type equals foodTypeData, skipping
    /// null or empty groups. Returns -1 when none matches or there are no groups.
    /// </summary>
    public int SearchItemInExtas(FoodTypeData foodTypeData)
    {
        if(ExtraItemTypeGroups != null)
        {
            for(int extraGroupIndex = 0; extraGroupIndex < ExtraItemTypeGroups.Count; extraGroupIndex++)
            {
                List<FoodTypeData> foodTypeList = ExtraItemTypeGroups[extraGroupIndex].ItemTypesList;
                if (foodTypeList != null && foodTypeList.Count > 0)
                {
                    if (foodTypeList[0].Equals(foodTypeData))
                    {
                        return extraGroupIndex;
                    }
                }
            }
        }

        return -1;
    }
}

[Serializable]
public class ItemTypeGroup
{
    public List<FoodTypeData> ItemTypesList;

    public ItemTypeGroup()
    {
        ItemTypesList = null;
    }

    /// <summary>
    /// Holds the given type followed by a default FoodTypeData, so the list starts with two entries
    /// and SearchItemInExtas matches on the given one.
    /// </summary>
    public ItemTypeGroup(FoodTypeData foodTypeData)
    {
        ItemTypesList = new List<FoodTypeData>();
        ItemTypesList.Add(foodTypeData);
        ItemTypesList.Add(new FoodTypeData());
    }
}
