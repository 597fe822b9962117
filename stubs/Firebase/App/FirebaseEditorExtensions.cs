// Stand-in for the Firebase editor extension that sets the database URL; the URL is only recorded.
namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(FirebaseApp app, string url)
        {
            app.DatabaseUrl = url;
        }
    }
}
