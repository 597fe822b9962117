/*
 * Describes one slot by its type, two detail lists and per-level prices in coins and diamonds.
 * SlotInfoList holds them as a Unity asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SlotInfo
{
    public SlotType SlotType;

    public List<int> FirstDetail;
    public List<int> SecondDetail;

    public List<int> PriceInCoins;
    public List<int> PriceInDiamonds;

    public SlotInfo()
    {
        SlotType = SlotType.None;        
        FirstDetail = null;
        SecondDetail = null;
        PriceInCoins = null;
        PriceInDiamonds = null;
    }

    /// <summary>
    /// Copies each list into a new list, so the copy's integers change independently. The List
    /// constructor throws ArgumentNullException if any source list is null, as it is after the
    /// parameterless constructor.
    /// </summary>
    public SlotInfo(SlotInfo cloneFrom)
    {
        SlotType = cloneFrom.SlotType;
        FirstDetail = new List<int>(cloneFrom.FirstDetail);
        SecondDetail = new List<int>(cloneFrom.SecondDetail);
        PriceInCoins = new List<int>(cloneFrom.PriceInCoins);
        PriceInDiamonds = new List<int>(cloneFrom.PriceInDiamonds);
    }
}

[System.Serializable]
public class SlotInfoList : ScriptableObject
{
    public List<SlotInfo> SlotInfos;

    public void Clone(SlotInfoList cloneFrom)
    {
        // Builds a new list but adds the same SlotInfo objects, so the entries themselves are
        // shared with the source.
        SlotInfos = new List<SlotInfo>();
        SlotInfos.AddRange(cloneFrom.SlotInfos);
    }
}
