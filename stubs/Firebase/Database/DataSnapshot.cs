// Stand-in for the Firebase Realtime Database snapshot: the value read, as raw JSON or as plain .NET
// values (objects as Dictionary<string, object>, arrays as List<object>, whole numbers as long).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class DataSnapshot
    {
        readonly JToken value;

        internal DataSnapshot(JToken value)
        {
            this.value = value;
        }

        public bool Exists
        {
            get { return value != null; }
        }

        public string GetRawJsonValue()
        {
            return value?.ToString(Formatting.None);
        }

        /// <summary>
        /// useExportFormat is ignored; in Firebase, true also gives each value's priority, which
        /// this stub never keeps.
        /// </summary>
        public object GetValue(bool useExportFormat)
        {
            return ToPlain(value);
        }

        static object ToPlain(JToken token)
        {
            switch (token)
            {
                case null:
                    return null;
                case JObject obj:
                    return obj.Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JArray array:
                    return array.Select(ToPlain).ToList();
                default:
                    switch (token.Type)
                    {
                        case JTokenType.Integer:
                            return (long)token;
                        case JTokenType.Float:
                            return (double)token;
                        case JTokenType.Null:
                            return null;
                        default:
                            return ((JValue)token).Value;
                    }
            }
        }
    }
}
