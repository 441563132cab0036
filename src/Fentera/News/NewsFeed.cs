/*
 * Defines the serializable news feed data and a static cache that keeps one feed in PlayerPrefs as
 * JSON, along with its save time, language code and version. The cache counts as valid only when
 * the JSON, time and language keys all exist and the stored language matches the current one.
 * Unless expired data is allowed, the save time must also be no more than 20 hours ago and not in
 * the future.
 */
using System;
using UnityEngine;

namespace Fentera.News
{
    [Serializable]
    public class NewsFeed
    {
        public int Version;

        public string LanguageCode;

        public NewsFeedEntry[] Entries;
    }
    
    public static class NewsFeedCache
    {
        private const string k_dateTimePrefsKey = "NewsFeedCachedDateTime";
        private const string k_jsonPrefsKey = "NewsFeedCachedJson";
        private const string k_languagePrefsKey = "NewsFeedCachedLanguage";
        /// <summary>
        /// The version key is written by SaveToCache but not read by any member here.
        /// </summary>
        private const string k_versionPrefsKey = "NewsFeedCachedVersion";

        private const int k_cachedNewsExpirationHours = 20;

        public static bool HasValidCache(bool a_allowExpiredCache = false)
        {
            if (!PlayerPrefs.HasKey(k_jsonPrefsKey) || !PlayerPrefs.HasKey(k_dateTimePrefsKey) || !PlayerPrefs.HasKey(k_languagePrefsKey))
            {
                return false;
            }

            string currentLanguageCode = NewsFeedLanguage.GetCodeForCurrentLanguage();
            string cachedLanguageCode = PlayerPrefs.GetString(k_languagePrefsKey);

            if (currentLanguageCode != cachedLanguageCode)
            {
                return false;
            }

            var now = DateTime.Now;

            long temp = 0;
            if (!Int64.TryParse(PlayerPrefs.GetString(k_dateTimePrefsKey), out temp))
            {
                return false;
            }

            // The time is stored as the text of DateTime.ToBinary, which keeps the DateTime kind,
            // so FromBinary gives a value that can be compared with DateTime.Now.
            DateTime cachedTime = DateTime.FromBinary(temp);
            TimeSpan span = now.Subtract(cachedTime);

            if (!a_allowExpiredCache)
            {
                // Example: a feed saved 21 hours ago gives 21 > 20 and is rejected; a negative
                // span, such as after the clock is set back, is also rejected.
                if (span.TotalHours > k_cachedNewsExpirationHours || span.TotalHours < 0)
                {
                    return false;
                }
            }

            return true;
        }

        public static void SaveToCache(NewsFeed a_newsFeed)
        {
            PlayerPrefs.SetString(k_jsonPrefsKey, JsonUtility.ToJson(a_newsFeed));
            PlayerPrefs.SetString(k_dateTimePrefsKey, DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetString(k_languagePrefsKey, a_newsFeed.LanguageCode);
            PlayerPrefs.SetInt(k_versionPrefsKey, a_newsFeed.Version);
        }

        public static NewsFeed LoadFromCache()
        {
            // The null default lets a missing key come back as null and return no feed.
            string json = PlayerPrefs.GetString(k_jsonPrefsKey, null);
            if (json == null)
            {
                return null;
            }

            NewsFeed newsFeed = null;
            try
            {
                newsFeed = JsonUtility.FromJson<NewsFeed>(json);
            }
            catch
            {
                return null;
            }

            return newsFeed;
        }
    }
    
    [Serializable]
    public class NewsFeedEntry
    {
        public string Title;

        public string Contents;

        public string LinkURL;

        public string LinkButtonText;

        public bool HasLink()
        {
            // A link counts as present only when both the URL and its button text are non-empty.
            return !string.IsNullOrEmpty(LinkURL) && !string.IsNullOrEmpty(LinkButtonText);
        }
    }
}
