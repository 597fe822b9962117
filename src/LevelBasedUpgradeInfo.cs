using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using System;

[Serializable]
public class LevelBasedUpgradeInfo : ScriptableObject
{
    /// <summary>
    /// itemValue is compared with the 1-based level number when checking plated meals.
    /// </summary>
    public List<LevelBasedInfoItem> LevelBasedItems;

    public void Clone(LevelBasedUpgradeInfo cloneFrom)
    {
        // Copies the list; the LevelBasedInfoItem objects are shared.
        LevelBasedItems = new List<LevelBasedInfoItem>(cloneFrom.LevelBasedItems);
    }
}
[Serializable]
public class LevelBasedInfoItem
{
    public FoodTypeData ItemType;

    public int itemValue;

    /// <summary>
    /// If disabled new players could see it & think the items are only avaiable before the tutorial.
    /// CHECK THIS CAREFULLY.
    /// </summary>
    public bool TutorialDisabled;
}
