// Stand-in for Firebase Authentication's sign-in result.
namespace Firebase.Auth
{
    public class SignInResult
    {
        internal SignInResult(FirebaseUser user)
        {
            User = user;
        }

        public FirebaseUser User { get; }
    }
}
