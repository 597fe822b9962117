// Stand-in for Firebase Authentication's user: a local user whose operations succeed at once.
using System;
using System.Threading.Tasks;

namespace Firebase.Auth
{
    public class FirebaseUser
    {
        internal FirebaseUser(string userId)
        {
            UserId = userId;
        }

        public string UserId { get; }

        public string DisplayName { get; private set; }

        public Uri PhotoUrl { get; private set; }

        public Task<string> TokenAsync(bool forceRefresh)
        {
            return Task.FromResult("local-token-" + UserId);
        }

        /// <summary>
        /// The credential is ignored here: unlike Firebase, linking never fails and adds no
        /// provider, and reauthenticating and unlinking below likewise just return this user.
        /// </summary>
        public Task<SignInResult> LinkAndRetrieveDataWithCredentialAsync(Credential credential)
        {
            return Task.FromResult(new SignInResult(this));
        }

        public Task<SignInResult> ReauthenticateAndRetrieveDataAsync(Credential credential)
        {
            return Task.FromResult(new SignInResult(this));
        }

        public Task ReloadAsync()
        {
            return Task.CompletedTask;
        }

        public Task UpdateUserProfileAsync(UserProfile profile)
        {
            DisplayName = profile.DisplayName;
            PhotoUrl = profile.PhotoUrl;
            return Task.CompletedTask;
        }

        public Task<FirebaseUser> UnlinkAsync(string provider)
        {
            return Task.FromResult(this);
        }

        public Task DeleteAsync()
        {
            if (FirebaseAuth.DefaultInstance.CurrentUser == this)
            {
                FirebaseAuth.DefaultInstance.SetCurrentUser(null);
            }
            return Task.CompletedTask;
        }
    }
}
