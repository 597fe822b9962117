// Stand-in for the Firebase Realtime Database reference: a path into the in-memory tree that is
// written at once.
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class DatabaseReference : Query
    {
        internal DatabaseReference(string path) : base(path)
        {
        }

        public DatabaseReference Child(string path)
        {
            return new DatabaseReference(Path + "/" + path);
        }

        public Task SetValueAsync(object value)
        {
            FirebaseDatabase.Write(Path, value == null ? null : JToken.FromObject(value));
            return Task.CompletedTask;
        }

        public Task SetRawJsonValueAsync(string json)
        {
            // Date-like strings stay strings, as the server keeps them.
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
            {
                FirebaseDatabase.Write(Path, JToken.Load(reader));
            }
            return Task.CompletedTask;
        }

        public Task RemoveValueAsync()
        {
            FirebaseDatabase.Write(Path, null);
            return Task.CompletedTask;
        }
    }
}
