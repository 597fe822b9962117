// Stand-in for Firebase Dynamic Links' link description; the long link is built from it locally.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Firebase.DynamicLinks
{
    public class DynamicLinkComponents
    {
        readonly Uri link;

        public DynamicLinkComponents(Uri link, string domainUriPrefix)
        {
            this.link = link;
            // A bare domain is taken as https.
            DomainUri = domainUriPrefix.Contains("://") ? domainUriPrefix.TrimEnd('/') : "https://" + domainUriPrefix.TrimEnd('/');
        }

        internal string DomainUri { get; }

        public GoogleAnalyticsParameters GoogleAnalyticsParameters { get; set; }

        public IOSParameters IOSParameters { get; set; }

        public ITunesConnectAnalyticsParameters ITunesConnectAnalyticsParameters { get; set; }

        public AndroidParameters AndroidParameters { get; set; }

        public SocialMetaTagParameters SocialMetaTagParameters { get; set; }

        public Uri LongDynamicLink
        {
            get
            {
                var parameters = new List<KeyValuePair<string, object>>
                {
                    new("link", link),
                    new("apn", AndroidParameters?.PackageName),
                    new("afl", AndroidParameters?.FallbackUrl),
                    new("amv", AndroidParameters?.MinimumVersion),
                    new("ibi", IOSParameters?.BundleId),
                    new("ifl", IOSParameters?.FallbackUrl),
                    new("ius", IOSParameters?.CustomScheme),
                    new("imv", IOSParameters?.MinimumVersion),
                    new("ipbi", IOSParameters?.IPadBundleId),
                    new("ipfl", IOSParameters?.IPadFallbackUrl),
                    new("utm_source", GoogleAnalyticsParameters?.Source),
                    new("utm_medium", GoogleAnalyticsParameters?.Medium),
                    new("utm_campaign", GoogleAnalyticsParameters?.Campaign),
                    new("utm_term", GoogleAnalyticsParameters?.Term),
                    new("utm_content", GoogleAnalyticsParameters?.Content),
                    new("ct", ITunesConnectAnalyticsParameters?.CampaignToken),
                    new("pt", ITunesConnectAnalyticsParameters?.ProviderToken),
                    new("st", SocialMetaTagParameters?.Title),
                    new("sd", SocialMetaTagParameters?.Description),
                    new("si", SocialMetaTagParameters?.ImageUrl),
                };
                string query = string.Join("&", parameters
                    .Where(p => p.Value != null)
                    .Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value is Uri uri ? uri.OriginalString : p.Value.ToString())));
                return new Uri(DomainUri + "/?" + query);
            }
        }
    }
}
