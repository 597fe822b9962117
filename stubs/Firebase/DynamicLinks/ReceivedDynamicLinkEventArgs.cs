// Stand-in for Firebase Dynamic Links' received-link event arguments.
using System;

namespace Firebase.DynamicLinks
{
    public class ReceivedDynamicLinkEventArgs : EventArgs
    {
        internal ReceivedDynamicLinkEventArgs(ReceivedDynamicLink link)
        {
            ReceivedDynamicLink = link;
        }

        public ReceivedDynamicLink ReceivedDynamicLink { get; }
    }
}
