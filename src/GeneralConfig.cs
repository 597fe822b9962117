using System;

/// <summary>
/// The "general" remote config; an A/B variant id of -1 means the player is in no variant.
/// </summary>
[Serializable]
public class GeneralConfig
{
    public bool Enabled;
    public bool CloudSaveEnabled;
    public int ABTestVariantId;
    public int ABSecondTestVariantId;
}
