// Stand-in for Firebase Dynamic Links: short links are made locally from the long link, and the host
// delivers received links with DeliverReceivedLink.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.DynamicLinks
{
    public static class DynamicLinks
    {
        static DynamicLinks()
        {
            EngineHost.Resetting += () => DynamicLinkReceived = null;
        }

        public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived;

        /// <summary>The path is a stable hash of the long link, 17 characters long as the game asks for an unguessable one.</summary>
        public static Task<ShortDynamicLink> GetShortLinkAsync(DynamicLinkComponents components, DynamicLinkOptions options)
        {
            string hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(components.LongDynamicLink.AbsoluteUri))).ToLowerInvariant();
            Uri url = new Uri(components.DomainUri + "/" + hash.Substring(0, 17));
            return Task.FromResult(new ShortDynamicLink(url, new List<string>()));
        }

        /// <summary>Host-only: the app receives the link, as when it is opened from one.</summary>
        public static void DeliverReceivedLink(Uri url)
        {
            DynamicLinkReceived?.Invoke(null, new ReceivedDynamicLinkEventArgs(new ReceivedDynamicLink(url)));
        }
    }
}
