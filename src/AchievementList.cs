using UnityEngine;

/// <summary>
/// A map's achievements; the totals are what all of them pay together.
/// </summary>
public class AchievementList : ScriptableObject
{
    public int totalCoins;
    public int totalDiamonds;
}
