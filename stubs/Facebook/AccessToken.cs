// Stand-in for the Facebook SDK's access token.
namespace Facebook.Unity
{
    /// <summary>
    /// Unlike the SDK's token, this one has no expiry or permissions.
    /// </summary>
    public class AccessToken
    {
        internal AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; }

        public string UserId { get; }
    }
}
