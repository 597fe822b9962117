// Stand-in for Firebase Authentication's credential: the provider id and the key that identifies the
// user to it (access token or e-mail).
namespace Firebase.Auth
{
    public class Credential
    {
        internal Credential(string provider, string key)
        {
            Provider = provider;
            Key = key;
        }

        public string Provider { get; }

        internal string Key { get; }
    }
}
