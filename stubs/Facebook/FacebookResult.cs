// Stand-in for the Facebook SDK's result objects: one class answers every result interface.
using UnityEngine;

namespace Facebook.Unity
{
    internal class FacebookResult : ILoginResult, IGraphResult, IAppRequestResult
    {
        public string Error { get; set; }

        public string RawResult { get; set; }

        public bool Cancelled { get; set; }

        public AccessToken AccessToken { get; set; }

        public Texture2D Texture { get; set; }

        public string RequestID { get; set; }
    }
}
