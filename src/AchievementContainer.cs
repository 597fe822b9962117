using System;

/// <summary>
/// A map's saved achievement progress, kept in the cloud record by map id.
/// </summary>
[Serializable]
public class AchievementContainer
{
}
