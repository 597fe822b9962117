/*
 * Asset pairing prefab names with food types. Clone copies the array, but the FoodTypeEntry
 * objects inside are shared with the source.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using System;

public class FoodTypeMap : ScriptableObject
{
    public FoodTypeEntry[] foodTypeEntries;

    public void Clone(FoodTypeMap cloneFrom)
    {
        foodTypeEntries = (FoodTypeEntry[])cloneFrom.foodTypeEntries.Clone();
    }
}

[Serializable]
public class FoodTypeEntry
{
    public string prefabName;
    public FoodTypeData foodData;
}
