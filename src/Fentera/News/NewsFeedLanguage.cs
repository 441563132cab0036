/*
 * Maps the player's system language to a short code used to pick a localized news feed. Both
 * methods read Application.systemLanguage and scan the same fixed table in order, so adding a row
 * makes a language both supported and addressable. CanGetNewsForCurrentLanguage answers whether a
 * row exists, and GetCodeForCurrentLanguage returns that row's code.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fentera.News
{
    /// <summary>
    /// 
    /// This class should be updated regularly to accommodate changes in localization.
    /// Please update this class to match the languages supported by localization: \HL2\Assets\Data\Localization
    /// 
    /// </summary>
    public static class NewsFeedLanguage
    {
        /// <summary>
        /// Each pair is a Unity language and its feed code. The code goes into the download file
        /// name, so Portuguese yields News_PT-BR.
        /// </summary>
        private static KeyValuePair<SystemLanguage, string>[] s_supportedLanguageKeyCodes = new KeyValuePair<SystemLanguage, string>[]
        {
            new KeyValuePair<SystemLanguage, string>(SystemLanguage.English,      "EN"),
            new KeyValuePair<SystemLanguage, string>(SystemLanguage.French,       "FR"),
            new KeyValuePair<SystemLanguage, string>(SystemLanguage.German,       "DE"),
            new KeyValuePair<SystemLanguage, string>(SystemLanguage.Spanish,      "ES"),
            new KeyValuePair<SystemLanguage, string>(SystemLanguage.Russian,      "RU"),
            new KeyValuePair<SystemLanguage, string>(SystemLanguage.Hungarian,    "HU"),
            new KeyValuePair<SystemLanguage, string>(SystemLanguage.Japanese,     "JA"),
            new KeyValuePair<SystemLanguage, string>(SystemLanguage.Korean,       "KO"),
            new KeyValuePair<SystemLanguage, string>(SystemLanguage.Ukrainian,    "UK"),
            new KeyValuePair<SystemLanguage, string>(SystemLanguage.Italian,      "IT"),
            new KeyValuePair<SystemLanguage, string>(SystemLanguage.Portuguese,   "PT-BR"),
            new KeyValuePair<SystemLanguage, string>(SystemLanguage.Chinese,      "ZH"),
        };

        public static bool CanGetNewsForCurrentLanguage()
        {
            SystemLanguage language = Application.systemLanguage;
            
            for (int i = 0; i < s_supportedLanguageKeyCodes.Length; i++)
            {
                if(s_supportedLanguageKeyCodes[i].Key == language)
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Returns the code of the first matching row, or an empty string for an unlisted language.
        /// The S3 service checks CanGetNewsForCurrentLanguage before it builds a URL with this
        /// value.
        /// </summary>
        public static string GetCodeForCurrentLanguage()
        {
            SystemLanguage language = Application.systemLanguage;

            for (int i = 0; i < s_supportedLanguageKeyCodes.Length; i++)
            {
                if (s_supportedLanguageKeyCodes[i].Key == language)
                {
                    return s_supportedLanguageKeyCodes[i].Value;
                }
            }

            return string.Empty;
        }
    }
}
