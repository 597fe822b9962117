/*
 * Unity asset mapping slot types to names. UpgradeInfo reads it to list a map's upgradeable slots.
 */
using UnityEngine;
using System;

public class SlotTypeMap : ScriptableObject
{
    public SlotTypeEntry[] slotTypeEntries;

    public void Clone(SlotTypeMap cloneFrom)
    {
        // Array Clone is shallow, so both maps share the SlotTypeEntry objects.
        slotTypeEntries = (SlotTypeEntry[])cloneFrom.slotTypeEntries.Clone();
    }
}

[Serializable]
public class SlotTypeEntry
{
    public SlotType slotType;
    public string slotName;
}
