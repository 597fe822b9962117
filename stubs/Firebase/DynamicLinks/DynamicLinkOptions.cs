// Stand-in for Firebase Dynamic Links' shortening options.
namespace Firebase.DynamicLinks
{
    public class DynamicLinkOptions
    {
        public DynamicLinkPathLength PathLength { get; set; }
    }
}
