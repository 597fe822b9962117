using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the map's achievements on by the stats the game sends, and saves them.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    public bool HasLoadedBefore { get; private set; }

    public void RegisterOnLoadListener(Action onLoad)
    {
        throw new NotImplementedException("issue 9");
    }

    public void UpdateAchievements(Dictionary<string, int> progress)
    {
        throw new NotImplementedException("issue 9");
    }

    public void SaveAchievements()
    {
        throw new NotImplementedException("issue 9");
    }
}
