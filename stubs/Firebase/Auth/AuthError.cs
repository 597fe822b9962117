// Stand-in for Firebase Authentication's error codes; the local sign-in raises none, so no value is named.
namespace Firebase.Auth
{
    public enum AuthError
    {
    }
}
