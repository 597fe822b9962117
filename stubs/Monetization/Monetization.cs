// Stand-in for Unity Ads (UnityEngine.Monetization): no ad is ready unless a test's own call to
// SetReadyForTest makes one ready; showing it calls back with the result that call chose.
using System;
using System.Collections.Generic;

namespace UnityEngine.Monetization
{
    public static class Monetization
    {
        static readonly Dictionary<string, ShowResult> readyAds = new Dictionary<string, ShowResult>();

        static Monetization()
        {
            EngineHost.Resetting += readyAds.Clear;
        }

        public static bool IsReady(string placementId)
        {
            return readyAds.ContainsKey(placementId);
        }

        /// <summary>A shown ad is used up; without a ready ad the result is Failed.</summary>
        public static void Show(string placementId, Action<ShowResult> onFinished)
        {
            if (!readyAds.Remove(placementId, out ShowResult result))
            {
                result = ShowResult.Failed;
            }
            onFinished?.Invoke(result);
        }

        /// <summary>Host/test-only: makes one ad of the placement ready, ending with the given result.</summary>
        public static void SetReadyForTest(string placementId, ShowResult result)
        {
            readyAds[placementId] = result;
        }
    }
}
