using System.Collections.Generic;

namespace Fentera.Platform
{
    /// <summary>
    /// The game's text languages by Steam's API language codes (SteamApps.GetCurrentGameLanguage, SteamUGC.SetLanguage).
    /// </summary>
    public static class SteamPlatformLanguage
    {
        private static readonly Dictionary<TextLanguage, string> s_steamLanguages = new Dictionary<TextLanguage, string>
        {
            { TextLanguage.English, "english" },
            { TextLanguage.French, "french" },
            { TextLanguage.German, "german" },
            { TextLanguage.Spanish, "spanish" },
            { TextLanguage.Russian, "russian" },
            { TextLanguage.Japanese, "japanese" },
            { TextLanguage.Korean, "koreana" },
            { TextLanguage.Italian, "italian" },
            { TextLanguage.PortugueseBrazil, "brazilian" },
            { TextLanguage.ChineseSimplified, "schinese" },
            { TextLanguage.Polish, "polish" },
            { TextLanguage.SpanishLatinAmerica, "latam" },
        };

        // The text language of a Steam language code; English for a language the game has no text in
        public static TextLanguage GetTextLanguage(string a_steamLanguage)
        {
            // Linear scan by value, since the table is keyed the other way. Matching is exact and
            // case-sensitive, so a null or unlisted code falls through to English.
            foreach (KeyValuePair<TextLanguage, string> pair in s_steamLanguages)
            {
                if (pair.Value == a_steamLanguage)
                {
                    return pair.Key;
                }
            }
            return TextLanguage.English;
        }

        public static string GetSteamLanguage(TextLanguage a_language)
        {
            // Throws KeyNotFoundException for a language missing from the table, so every language
            // passed here needs an entry.
            return s_steamLanguages[a_language];
        }
    }
}
