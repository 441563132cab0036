namespace Fentera.Platform
{
    /// <summary>
    /// The game's text languages by Steam's API language codes (SteamApps.GetCurrentGameLanguage, SteamUGC.SetLanguage).
    /// </summary>
    public static class SteamPlatformLanguage
    {
        private static readonly string[] s_steamLanguages =
        {
            "english",      // English
            "french",       // French
            "german",       // German
            "spanish",      // Spanish
            "russian",      // Russian
            "japanese",     // Japanese
            "koreana",      // Korean
            "italian",      // Italian
            "brazilian",    // PortugueseBrazil
            "schinese",     // ChineseSimplified
            "polish",       // Polish
            "latam",        // SpanishLatinAmerica
        };

        // The text language of a Steam language code; English for a language the game has no text in
        public static TextLanguage GetTextLanguage(string a_steamLanguage)
        {
            int index = System.Array.IndexOf(s_steamLanguages, a_steamLanguage);
            return index < 0 ? TextLanguage.English : (TextLanguage)index;
        }

        public static string GetSteamLanguage(TextLanguage a_language)
        {
            return s_steamLanguages[(int)a_language];
        }
    }
}
