// Stand-in for the Unity engine's JsonUtility: the engine's serialized fields, written and read by Newtonsoft.Json.
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, SerializedFields.Settings);
        }
    }
}
