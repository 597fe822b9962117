// Stand-in for the Unity engine's PlayerPrefs: every key in one JSON file under Application.persistentDataPath,
// written on each change; read again whenever that folder changes.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static Dictionary<string, object> values = new();
        private static string loadedFrom;

        private static Dictionary<string, object> Values
        {
            get
            {
                string folder = Application.persistentDataPath;
                if (folder != loadedFrom)
                {
                    loadedFrom = folder;
                    string file = Path.Combine(folder, FileName);
                    values = File.Exists(file)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file))
                        : new Dictionary<string, object>();
                }
                return values;
            }
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out object value) && value is double number ? (float)number : defaultValue;
        }

        // JSON reads whole numbers back as long.
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object value) && value is long number ? (int)number : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, (double)value);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, (long)value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Each set writes the file at once, unlike Unity, which keeps changes in memory until
            // Save or quit.
            Save();
        }
    }
}
