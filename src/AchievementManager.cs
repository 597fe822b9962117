using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the map's achievements on by the stats the game sends, and saves them.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    public const string UPGRADE_STARS = "upgradestars";

    // These stats are sent as the map's current totals; every other stat is a count to add.
    private static readonly HashSet<string> totalStats = new HashSet<string> { "3star", "completedlevels", UPGRADE_STARS };

    private string mapKey;
    private AchievementContainer achievements;
    private Action onLoad;

    public bool HasLoadedBefore { get; private set; }

    /// <summary>
    /// Loads in Start, after GamePlayController has named the map; menus enabled before then wait
    /// through RegisterOnLoadListener.
    /// </summary>
    private void Start()
    {
        mapKey = string.Format("Map{0:D2}", GamePlayController.Instance.mapID);
        achievements = SaveManager.GetAchievements(mapKey) ?? new AchievementContainer();
        HasLoadedBefore = true;
        onLoad?.Invoke();
        onLoad = null;
    }

    public void RegisterOnLoadListener(Action onLoad)
    {
        this.onLoad += onLoad;
    }

    public void UpdateAchievements(Dictionary<string, int> progress)
    {
        foreach (KeyValuePair<string, int> stat in progress)
        {
            achievements.Progress.TryGetValue(stat.Key, out int value);
            achievements.Progress[stat.Key] = totalStats.Contains(stat.Key) ? stat.Value : value + stat.Value;
        }
    }

    public void SaveAchievements()
    {
        SaveManager.SaveAchievements(mapKey, achievements);
    }
}
