using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

/// <summary>
/// The remote config values by key. No fetch is made, so each is the app's default from
/// Resources/Data/Common/RemoteConfigDefaults.json; each key's object is made once and shared.
/// </summary>
public static class RemoteConfigContainer
{
    private static readonly Dictionary<string, object> configs = new Dictionary<string, object>();
    private static JObject defaults;

    /// <summary>
    /// Null for a key that has no config.
    /// </summary>
    public static T GetConfig<T>(string key) where T : class
    {
        object config;
        if (!configs.TryGetValue(key, out config))
        {
            if (defaults == null)
            {
                defaults = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "Common", "RemoteConfigDefaults.json")));
            }
            JToken token = defaults[key];
            config = token?.ToObject<T>();
            configs[key] = config;
        }
        return config as T;
    }
}
