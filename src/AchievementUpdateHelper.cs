using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Moves the achievements that follow from saved data: upgrade stars and finished levels.
/// </summary>
public static class AchievementUpdateHelper
{
    /// <summary>
    /// Level 1 is an upgrade's base, so each level above it is one star.
    /// </summary>
    public static void UpdateUpgradeStars()
    {
        int stars = GamePlayController.Instance.DataManager.UpgradeInfo.UpgradeValues.Values.Sum(level => level - 1);
        Update(new Dictionary<string, int> { { AchievementManager.UPGRADE_STARS, stars } });
    }

    public static void UpdateLevelAchievements()
    {
        MapInfo mapInfo = GamePlayController.Instance.DataManager.MapInfo;
        Update(new Dictionary<string, int>
        {
            { "3star", mapInfo.StarCountForLevels[3] },
            { "completedlevels", mapInfo.CompletedLevelCount }
        });
    }

    private static void Update(Dictionary<string, int> progress)
    {
        AchievementManager achievementManager = Object.FindObjectOfType<AchievementManager>();
        if (achievementManager != null)
        {
            achievementManager.UpdateAchievements(progress);
        }
    }
}
