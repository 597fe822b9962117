// Stand-in for Firebase Dynamic Links' App Store analytics parameters (ct, pt of the long link).
namespace Firebase.DynamicLinks
{
    public class ITunesConnectAnalyticsParameters
    {
        public string CampaignToken { get; set; }

        public string ProviderToken { get; set; }
    }
}
