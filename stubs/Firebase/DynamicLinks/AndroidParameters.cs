// Stand-in for Firebase Dynamic Links' Android parameters (apn, afl, amv of the long link).
using System;

namespace Firebase.DynamicLinks
{
    public class AndroidParameters
    {
        public AndroidParameters(string packageName)
        {
            PackageName = packageName;
        }

        internal string PackageName { get; }

        public Uri FallbackUrl { get; set; }

        public int MinimumVersion { get; set; }
    }
}
