// Replacement for the Firebase Realtime Database server: one in-memory JSON tree shared by every
// reference, kept as the server keeps it (arrays as objects keyed "0", "1"…, no nulls or empty
// objects) and cleared by EngineHost.Reset.
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        static readonly FirebaseDatabase defaultInstance = new FirebaseDatabase();
        static JObject root = new JObject();

        static FirebaseDatabase()
        {
            EngineHost.Resetting += () => root = new JObject();
        }

        public static FirebaseDatabase DefaultInstance
        {
            get { return defaultInstance; }
        }

        public DatabaseReference RootReference
        {
            get { return new DatabaseReference(""); }
        }

        public DatabaseReference GetReference(string path)
        {
            return new DatabaseReference(path);
        }

        internal static string[] Split(string path)
        {
            return path.Split('/', System.StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>The value at the path in the form clients see (arrays restored), or null.</summary>
        internal static JToken Read(string path)
        {
            JToken node = root;
            foreach (string key in Split(path))
            {
                node = (node as JObject)?[key];
            }
            return node == null || !node.HasValues && node is JObject ? null : Restore(node);
        }

        /// <summary>A null value removes the node; parents left empty are removed too.</summary>
        internal static void Write(string path, JToken value)
        {
            // Keys go unchecked here: the Firebase SDK rejects a path or key containing '.', '#',
            // '$', '[' or ']', while this stores it as given.
            string[] keys = Split(path);
            JToken stored = Store(value);
            if (keys.Length == 0)
            {
                root = stored as JObject ?? new JObject();
                return;
            }
            JObject parent = root;
            foreach (string key in keys.Take(keys.Length - 1))
            {
                if (!(parent[key] is JObject child))
                {
                    if (stored == null)
                    {
                        return;
                    }
                    parent[key] = child = new JObject();
                }
                parent = child;
            }
            if (stored != null)
            {
                parent[keys[keys.Length - 1]] = stored;
                return;
            }
            parent.Remove(keys[keys.Length - 1]);
            for (int depth = keys.Length - 1; depth > 0 && !parent.HasValues; depth--)
            {
                JObject above = (JObject)parent.Parent.Parent;
                above.Remove(keys[depth - 1]);
                parent = above;
            }
        }

        static JToken Store(JToken value)
        {
            switch (value)
            {
                case null:
                    return null;
                case JArray array:
                    JObject indexed = new JObject();
                    for (int i = 0; i < array.Count; i++)
                    {
                        indexed[i.ToString()] = array[i];
                    }
                    return Store(indexed);
                case JObject obj:
                    JObject kept = new JObject();
                    foreach (JProperty property in obj.Properties())
                    {
                        JToken child = Store(property.Value);
                        if (child != null)
                        {
                            kept[property.Name] = child;
                        }
                    }
                    return kept.HasValues ? kept : null;
                default:
                    if (value.Type == JTokenType.Null)
                    {
                        return null;
                    }
                    // The server keeps numbers without a type: a whole number reads back as an integer.
                    if (value.Type == JTokenType.Float && (double)value % 1 == 0)
                    {
                        return new JValue((long)(double)value);
                    }
                    return value.DeepClone();
            }
        }

        /// <summary>An object keyed by indices reads back as an array when most indices are present.</summary>
        static JToken Restore(JToken node)
        {
            if (!(node is JObject obj))
            {
                return node.DeepClone();
            }
            var indices = obj.Properties().Select(p => int.TryParse(p.Name, out int i) && i >= 0 && i.ToString() == p.Name ? i : -1).ToList();
            if (indices.All(i => i >= 0) && indices.Max() < 2 * indices.Count)
            {
                JArray array = new JArray();
                for (int i = 0; i <= indices.Max(); i++)
                {
                    array.Add(JValue.CreateNull());
                }
                foreach (JProperty property in obj.Properties())
                {
                    array[int.Parse(property.Name)] = Restore(property.Value);
                }
                return array;
            }
            JObject copy = new JObject();
            foreach (JProperty property in obj.Properties())
            {
                copy[property.Name] = Restore(property.Value);
            }
            return copy;
        }
    }
}
