// Stand-in for Firebase Dynamic Links' shortening result.
using System;
using System.Collections.Generic;

namespace Firebase.DynamicLinks
{
    public class ShortDynamicLink
    {
        internal ShortDynamicLink(Uri url, IEnumerable<string> warnings)
        {
            Url = url;
            Warnings = warnings;
        }

        public Uri Url { get; }

        public IEnumerable<string> Warnings { get; }
    }
}
