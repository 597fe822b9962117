// Stand-in for Unity Ads' outcome of showing an ad.
namespace UnityEngine.Monetization
{
    public enum ShowResult
    {
        Finished,
        Skipped,
        Failed
    }
}
