using System;
using System.Collections.Generic;
using UnityEngine.Monetization;

/// <summary>
/// Rewarded video ads; each source in the game shows them from its own placement.
/// </summary>
public static class GarnorexUnityAds
{
    public enum ShowAdSourceType
    {
        DoubleCoin
    }

    private static readonly Dictionary<ShowAdSourceType, string> placementIds = new Dictionary<ShowAdSourceType, string>
    {
        { ShowAdSourceType.DoubleCoin, "rewardedVideo" }
    };

    public static string FindAdSourceID(ShowAdSourceType sourceType)
    {
        return placementIds[sourceType];
    }

    public static void ShowRewardedAd(ShowAdSourceType sourceType, Action<ShowResult> onResult)
    {
        Monetization.Show(FindAdSourceID(sourceType), onResult);
    }
}
