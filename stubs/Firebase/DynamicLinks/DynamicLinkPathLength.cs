// Stand-in for Firebase Dynamic Links' short link path length.
namespace Firebase.DynamicLinks
{
    public enum DynamicLinkPathLength
    {
        Unguessable
    }
}
