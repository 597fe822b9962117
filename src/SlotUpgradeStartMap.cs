/*
 * Unity asset giving each slot type a starting value. UpgradeInfo.FillUpgradeValues uses it as a
 * floor for that slot's upgrade level.
 */
using UnityEngine;
using System;

public class SlotUpgradeStartMap : ScriptableObject
{
    public SlotUpgradeStartInfo[] slotUpgradeEntries;

    public void Clone(SlotUpgradeStartMap cloneFrom)
    {
        // Array Clone is shallow, so both maps share the entry objects.
        slotUpgradeEntries = (SlotUpgradeStartInfo[])cloneFrom.slotUpgradeEntries.Clone();
    }
}

[Serializable]
public class SlotUpgradeStartInfo
{
    public SlotType slotType;
    public int slotStartId;
}
