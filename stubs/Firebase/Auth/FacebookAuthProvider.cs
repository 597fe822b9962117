// Stand-in for Firebase Authentication's Facebook provider: the user is identified by the access token.
namespace Firebase.Auth
{
    public static class FacebookAuthProvider
    {
        public static Credential GetCredential(string accessToken)
        {
            return new Credential("facebook.com", accessToken);
        }
    }
}
