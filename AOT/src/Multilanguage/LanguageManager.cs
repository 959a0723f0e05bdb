using System.Collections.Generic;
using Multilanguage.Components.UI;
using Newtonsoft.Json;
using UnityEngine;

namespace Multilanguage
{
    /// <summary>
    /// Texts by id for each supported language, read from Resources/Languages (JSON: language name,
    /// then id to text) on first use. The chosen language is saved.
    /// </summary>
    public static class LanguageManager
    {
        private const string LanguageKey = "language";

        private static readonly SystemLanguage[] m_languageSupported = { SystemLanguage.English, SystemLanguage.Spanish };
        private static Dictionary<string, Dictionary<string, string>> m_texts;

        private static Dictionary<string, Dictionary<string, string>> texts
        {
            get
            {
                if (m_texts == null)
                {
                    m_texts = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(Resources.Load<TextAsset>("Languages").text);
                }
                return m_texts;
            }
        }

        public static bool isInitialized { get { return texts != null; } }

        public static SystemLanguage currentLanguage
        {
            get { return (SystemLanguage)PlayerPrefs.GetInt(LanguageKey, (int)SystemLanguage.English); }
        }

        public static SystemLanguage[] GetLanguageSupported()
        {
            return m_languageSupported;
        }

        /// <summary>
        /// An id with no text gives the id itself.
        /// </summary>
        public static string GetText(string id)
        {
            string text;
            return texts[currentLanguage.ToString()].TryGetValue(id, out text) ? text : id;
        }

        /// <summary>
        /// Saves the language and refreshes every active text; inactive ones refresh when enabled.
        /// </summary>
        public static void SetLanguage(SystemLanguage language)
        {
            PlayerPrefs.SetInt(LanguageKey, (int)language);
            PlayerPrefs.Save();

            foreach (StringSetting stringSetting in Object.FindObjectsOfType<StringSetting>())
            {
                stringSetting.Refresh();
            }
        }
    }
}
