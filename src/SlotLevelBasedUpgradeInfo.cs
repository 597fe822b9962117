/*
 * Unity asset pairing slot types with an integer value, one item per entry. Clone builds a new
 * list that still refers to the same item objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SlotLevelBasedUpgradeInfo : ScriptableObject
{
    public List<SlotLevelBasedUpgradeInfoItem> LevelBasedItems;

    public void Clone(SlotLevelBasedUpgradeInfo cloneFrom)
    {
        LevelBasedItems = new List<SlotLevelBasedUpgradeInfoItem>(cloneFrom.LevelBasedItems);
    }
}

[System.Serializable]
public class SlotLevelBasedUpgradeInfoItem
{
    public SlotType LevelBasedItemName;
    public int itemValue;
}
