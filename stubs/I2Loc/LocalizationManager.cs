// Replacement for I2 Localization's LocalizationManager: translations come from Resources/I2Languages.json
// ({"term": "text"}, one language); a missing term translates to itself.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static Dictionary<string, string> terms;

        public static string GetTranslation(string term)
        {
            if (terms == null)
            {
                string path = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.json");
                terms = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
            }
            return term != null && terms.TryGetValue(term, out string text) ? text : term;
        }
    }
}
