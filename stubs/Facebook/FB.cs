// Stand-in for the Facebook SDK's FB facade: one local user signs in; callbacks run at once; the Graph
// API answers a signed-in user only: "/me" with that user and picture queries with a texture of the size asked
// for; shares and app requests succeed.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        const string LocalUserId = "100000000000001";
        const string LocalUserName = "Local Player";
        static int requestCount;

        static FB()
        {
            EngineHost.Resetting += () =>
            {
                IsInitialized = false;
                AccessToken.CurrentAccessToken = null;
                requestCount = 0;
            };
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// This is a fixed value, while the SDK reads the app id from its settings.
        /// </summary>
        public static string AppId
        {
            get { return "local-app"; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// Permissions are ignored and sign-in always succeeds, unlike the SDK, which shows a login
        /// dialog that can be cancelled.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void ActivateApp()
        {
            Debug.Log("FB stand-in - app activation logged");
        }

        /// <summary>
        /// Answered locally and the method argument is ignored, unlike the SDK, which sends the
        /// query to the Graph API.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            FacebookResult result = new FacebookResult { RawResult = "{\"data\":[]}" };
            if (!IsLoggedIn)
            {
                result.Error = "An active access token must be used";
                result.RawResult = "{\"error\":{\"message\":\"" + result.Error + "\"}}";
            }
            else if (query.TrimStart('/').StartsWith("me"))
            {
                result.RawResult = "{\"id\":\"" + LocalUserId + "\",\"name\":\"" + LocalUserName + "\"}";
            }
            else if (query.Contains("picture"))
            {
                NameValueCollection size = HttpUtility.ParseQueryString(query.Substring(query.IndexOf('?') + 1));
                result.RawResult = "{}";
                result.Texture = new Texture2D(int.Parse(size["width"]), int.Parse(size["height"]));
            }
            callback?.Invoke(result);
        }

        /// <summary>
        /// No share dialog opens and every argument but the link is ignored, unlike the SDK.
        /// </summary>
        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IResult> callback)
        {
            Debug.Log("FB stand-in - feed share: " + link);
            callback?.Invoke(new FacebookResult { RawResult = "{\"posted\":true}" });
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            requestCount++;
            string requestId = "request-" + requestCount;
            Debug.Log("FB stand-in - app request: " + title + " / " + message);
            callback?.Invoke(new FacebookResult { RequestID = requestId, RawResult = "{\"request\":\"" + requestId + "\"}" });
        }

        static void LogIn(FacebookDelegate<ILoginResult> callback)
        {
            AccessToken.CurrentAccessToken = new AccessToken("local-facebook-token-" + LocalUserId, LocalUserId);
            FacebookResult result = new FacebookResult
            {
                AccessToken = AccessToken.CurrentAccessToken,
                RawResult = "{\"user_id\":\"" + LocalUserId + "\",\"access_token\":\"" + AccessToken.CurrentAccessToken.TokenString + "\"}"
            };
            callback?.Invoke(result);
        }
    }
}
