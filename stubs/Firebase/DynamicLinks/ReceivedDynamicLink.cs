// Stand-in for Firebase Dynamic Links' received link.
using System;

namespace Firebase.DynamicLinks
{
    public class ReceivedDynamicLink
    {
        internal ReceivedDynamicLink(Uri url)
        {
            Url = url;
        }

        public Uri Url { get; }
    }
}
