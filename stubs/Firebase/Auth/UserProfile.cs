// Stand-in for Firebase Authentication's profile update.
using System;

namespace Firebase.Auth
{
    public class UserProfile
    {
        public string DisplayName { get; set; }

        public Uri PhotoUrl { get; set; }
    }
}
