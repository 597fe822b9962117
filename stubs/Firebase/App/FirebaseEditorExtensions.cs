// Stand-in for the Firebase editor extension that sets the database URL; nothing connects to it here.
namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(FirebaseApp app, string url)
        {
        }
    }
}
