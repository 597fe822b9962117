/*
 * ScriptableObject holding the item list. Clone builds a new list that holds the same ItemInfo
 * objects as the source, so editing an entry changes both.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using System;

[Serializable]
public class ItemInfoList : ScriptableObject
{
    public List<ItemInfo> ItemInfos;

    public void Clone(ItemInfoList cloneFrom)
    {
        ItemInfos = new List<ItemInfo>();
        ItemInfos.AddRange(cloneFrom.ItemInfos);
    }
}
