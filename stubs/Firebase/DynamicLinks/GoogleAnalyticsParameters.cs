// Stand-in for Firebase Dynamic Links' analytics parameters (utm_* of the long link).
namespace Firebase.DynamicLinks
{
    public class GoogleAnalyticsParameters
    {
        public string Source { get; set; }

        public string Medium { get; set; }

        public string Campaign { get; set; }

        public string Term { get; set; }

        public string Content { get; set; }
    }
}
