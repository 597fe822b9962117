// Stand-in for the Firebase Realtime Database query: reads the value at its path from the in-memory tree.
using System.Threading.Tasks;

namespace Firebase.Database
{
    public class Query
    {
        internal Query(string path)
        {
            Path = path;
        }

        internal string Path { get; }

        public Task<DataSnapshot> GetValueAsync()
        {
            return Task.FromResult(new DataSnapshot(FirebaseDatabase.Read(Path)));
        }
    }
}
