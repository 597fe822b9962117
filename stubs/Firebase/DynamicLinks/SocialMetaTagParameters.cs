// Stand-in for Firebase Dynamic Links' social preview parameters (st, sd, si of the long link).
using System;

namespace Firebase.DynamicLinks
{
    public class SocialMetaTagParameters
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public Uri ImageUrl { get; set; }
    }
}
