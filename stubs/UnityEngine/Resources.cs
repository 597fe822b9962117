// Stand-in for the Unity engine's Resources: an asset the host registered for the path, else the JSON file
// Resources/<path>.json beside the program (enums by name; an untyped Load takes the type from its "$type"). As in
// the engine, a loaded asset is one shared object until EngineHost.Reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new();

        static Resources()
        {
            EngineHost.Resetting += loaded.Clear;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        private static Object Load(string path, Type type)
        {
            if (EngineHost.Assets.TryGetValue(path, out Object asset))
            {
                return asset is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : asset;
            }
            if (!loaded.TryGetValue(path, out asset))
            {
                asset = ReadFile(path, type);
                if (asset is not null)
                {
                    loaded[path] = asset;
                }
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        private static Object ReadFile(string path, Type requested)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            JObject json = JObject.Parse(File.ReadAllText(file));
            string typeName = (string)json["$type"];
            json.Remove("$type");
            Type type = typeName is null ? requested : AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t is not null);
            if (type is null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return null;
            }
            ScriptableObject asset = ScriptableObject.CreateInstance(type);
            JsonSerializer.Create(SerializedFields.Settings).Populate(json.CreateReader(), asset);
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }
}
