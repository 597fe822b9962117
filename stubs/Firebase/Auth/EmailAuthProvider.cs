// Stand-in for Firebase Authentication's e-mail provider: the user is identified by the e-mail alone.
namespace Firebase.Auth
{
    public static class EmailAuthProvider
    {
        public static Credential GetCredential(string email, string password)
        {
            return new Credential("password", email);
        }
    }
}
