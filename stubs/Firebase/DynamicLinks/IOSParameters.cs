// Stand-in for Firebase Dynamic Links' iOS parameters (ibi, ifl, ius, imv, ipbi, ipfl of the long link).
using System;

namespace Firebase.DynamicLinks
{
    public class IOSParameters
    {
        public IOSParameters(string bundleId)
        {
            BundleId = bundleId;
        }

        internal string BundleId { get; }

        public Uri FallbackUrl { get; set; }

        public string CustomScheme { get; set; }

        public string MinimumVersion { get; set; }

        public string IPadBundleId { get; set; }

        public Uri IPadFallbackUrl { get; set; }
    }
}
