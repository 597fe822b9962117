/// <summary>
/// Kind of kitchen slot; the names are the UpgradeInfo keys, so renaming one orphans saved levels.
/// </summary>
public enum SlotType
{
    None = 0,
    TapBoard_0,
    Grill_0,
    Oven_0
}
