// Stand-in for Firebase Authentication: a local sign-in. A credential signs in a user whose id is
// derived from the credential, so the same credential gives the same user; tasks are already done.
// The signed-in user is kept across scene loads and cleared by EngineHost.Reset.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Auth
{
    public class FirebaseAuth
    {
        static FirebaseAuth defaultInstance;
        static int anonymousCount;

        static FirebaseAuth()
        {
            EngineHost.Resetting += () =>
            {
                defaultInstance = null;
                anonymousCount = 0;
            };
        }

        public static FirebaseAuth DefaultInstance
        {
            get { return defaultInstance ?? (defaultInstance = new FirebaseAuth()); }
        }

        public event EventHandler StateChanged;
        public event EventHandler IdTokenChanged;

        public FirebaseApp App
        {
            get { return FirebaseApp.DefaultInstance; }
        }

        public FirebaseUser CurrentUser { get; private set; }

        public Task<SignInResult> SignInAndRetrieveDataWithCredentialAsync(Credential credential)
        {
            return Task.FromResult(new SignInResult(SignIn(credential)));
        }

        /// <summary>
        /// Unlike Firebase, which fails when the e-mail already has an account, this signs that
        /// account's user in again.
        /// </summary>
        public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string email, string password)
        {
            return Task.FromResult(SignIn(EmailAuthProvider.GetCredential(email, password)));
        }

        /// <summary>
        /// Firebase returns an anonymous user who is already signed in, while here each call makes
        /// a new user.
        /// </summary>
        public Task<FirebaseUser> SignInAnonymouslyAsync()
        {
            anonymousCount++;
            return Task.FromResult(SignIn(new Credential("anonymous", anonymousCount.ToString())));
        }

        /// <summary>
        /// Firebase sends the e-mail, but this stub only logs the address.
        /// </summary>
        public Task SendPasswordResetEmailAsync(string email)
        {
            Debug.Log("FirebaseAuth stand-in - password reset e-mail to " + email + " (not sent)");
            return Task.CompletedTask;
        }

        public void SignOut()
        {
            SetCurrentUser(null);
        }

        FirebaseUser SignIn(Credential credential)
        {
            string userId = StableId(credential.Provider + ":" + credential.Key);
            if (CurrentUser == null || CurrentUser.UserId != userId)
            {
                SetCurrentUser(new FirebaseUser(userId));
            }
            return CurrentUser;
        }

        internal void SetCurrentUser(FirebaseUser user)
        {
            if (CurrentUser == user)
            {
                return;
            }
            CurrentUser = user;
            StateChanged?.Invoke(this, EventArgs.Empty);
            IdTokenChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>28 characters, the length of a Firebase user id.</summary>
        static string StableId(string text)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(text));
            return Convert.ToHexString(hash).Substring(0, 28);
        }
    }
}
