using System;

/// <summary>
/// Moves the achievements that follow from saved data: upgrade stars and finished levels.
/// </summary>
public static class AchievementUpdateHelper
{
    public static void UpdateUpgradeStars()
    {
        throw new NotImplementedException("issue 9");
    }

    public static void UpdateLevelAchievements()
    {
        throw new NotImplementedException("issue 9");
    }
}
