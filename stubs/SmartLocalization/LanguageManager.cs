// Stand-in for SmartLocalization: reads the game's language file for the system language, English otherwise.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    public class LanguageManager
    {
        /// <summary>
        /// Nothing here raises this event, because the language is fixed when the instance is
        /// built; SmartLocalization raises it when the language changes.
        /// </summary>
        public event ChangeLanguageEventHandler OnChangeLanguage;

        private static LanguageManager instance;
        private Dictionary<string, string> texts;

        static LanguageManager()
        {
            // The next scene reads the language file again (tests may move the resources).
            Host.Resetting += () => instance = null;
        }

        private LanguageManager()
        {
            texts = ReadLanguage(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
            if (texts == null)
                texts = ReadLanguage("en");
            if (texts == null)
                texts = new Dictionary<string, string>();
        }

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new LanguageManager();
                return instance;
            }
        }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        public string GetTextValue(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : null;
        }

        private static Dictionary<string, string> ReadLanguage(string code)
        {
            string file = Path.Combine(Host.ResourcesPath, "Language." + code + ".json");
            if (!File.Exists(file))
                return null;
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
        }
    }
}
