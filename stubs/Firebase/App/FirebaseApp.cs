// Stand-in for the Firebase App: the one default app; its dependencies are always available.
using System.Threading.Tasks;

namespace Firebase
{
    public class FirebaseApp
    {
        static FirebaseApp defaultInstance;

        public static FirebaseApp DefaultInstance
        {
            get { return defaultInstance ?? (defaultInstance = new FirebaseApp()); }
        }

        public string Name
        {
            get { return "default"; }
        }

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
