/*
 * Fetches the news feed as tab-separated text from a published spreadsheet and falls back to a
 * copy cached in PlayerPrefs. GetNewsFeedAsync ignores overlapping requests, fails early when the
 * current language is unsupported, and returns an unexpired cache without downloading. Otherwise
 * DownloadNews runs on a persistent helper object. On a network error, a parse failure or a
 * version mismatch it tries the cache even if expired, and it reports failure only when that also
 * fails. A good download is cached before OnGetNewsSucceededEvent fires, and IsOperationInProgress
 * is cleared on each exit, including inside AttemptToLoadFromCache.
 */
using System;
using System.Collections;
using System.Text;
using Fentera.IOC;
using UnityEngine;

namespace Fentera.News
{
    public class GoogleSheetsNewsFeedService : INewsFeedService
    {
        public Action<string> OnGetNewsFailedEvent { get; set; }

        public Action<NewsFeed> OnGetNewsSucceededEvent { get; set; }

        public bool IsOperationInProgress { get; private set; }

        /// <summary>
        /// Downloaded feeds must carry exactly this version; any other value, higher or lower, is
        /// treated as a failure.
        /// </summary>
        private const int k_newsFeedVersion = 1;

        private const string k_baseDownloadURL = "https://docs.google.com/spreadsheets/d/SPREADSHEET_ID/pub?gid=SHEET_GID&single=true&output=tsv";

        private GoogleSheetsNewsFeedServiceHelper m_helper;

        public void GetNewsFeedAsync()
        {
            if (IsOperationInProgress)
            {
                // Already loading the news feed
                return;
            }

            IsOperationInProgress = true;

            // The helper is created before the early checks, so it already exists for any later
            // call that does need to download.
            CreateHelper();

            if (!NewsFeedLanguage.CanGetNewsForCurrentLanguage())
            {
                if (OnGetNewsFailedEvent != null)
                {
                    OnGetNewsFailedEvent("Cannot get news feed for current language");
                }
                IsOperationInProgress = false;
                return;
            }

            // With no argument an expired cache is refused here, so stale news still leads to a
            // fresh download.
            if (AttemptToLoadFromCache())
            {
                return;
            }

            m_helper.StartCoroutine(DownloadNews());
        }

        private IEnumerator DownloadNews()
        {
            Debug.Log("Getting news feed via Google Sheets");
            Debug.Log("News download url: " + GetNewsURL());
            var www = new WWW(GetNewsURL());
            // Yielding the WWW object suspends the coroutine until the request completes or fails.
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Error downloading news: " + www.error);

                // Passing true accepts an expired cache, preferring stale news to none; on success
                // the helper has already fired the callback and cleared the busy flag.
                if (AttemptToLoadFromCache(true))
                {
                    yield break;
                }

                if (OnGetNewsFailedEvent != null)
                {
                    OnGetNewsFailedEvent("Error downloading news: " + www.error);
                }
                IsOperationInProgress = false;
                yield break;
            }

            NewsFeed newsFeed = null;
            try
            {
                // The text is split on newline only, so any carriage returns stay at the end of
                // each line passed to the parser.
                newsFeed = GetsNewsFeedForCurrentLanguageFromTSV(www.text.Split('\n'));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                newsFeed = null;
            }

            if (newsFeed == null)
            {
                Debug.LogError("Failed to parse TSV");

                if (AttemptToLoadFromCache(true))
                {
                    yield break;
                }

                if (OnGetNewsFailedEvent != null)
                {
                    OnGetNewsFailedEvent("Failed to parse TSV");
                }
                IsOperationInProgress = false;
                yield break;
            }

            if (newsFeed.Version != k_newsFeedVersion)
            {
                Debug.LogErrorFormat("Downloaded newsfeed version {0} does not match current client version {1}", newsFeed.Version, k_newsFeedVersion);

                if (AttemptToLoadFromCache(true))
                {
                    yield break;
                }

                if (OnGetNewsFailedEvent != null)
                {
                    OnGetNewsFailedEvent("Downloaded newsfeed version does not match current client version");
                }
                IsOperationInProgress = false;
                yield break;
            }

            // Only a feed that parsed and matched the version reaches the cache, so a bad download
            // never overwrites a stored feed.
            NewsFeedCache.SaveToCache(newsFeed);

            if(OnGetNewsSucceededEvent != null)
            {
                OnGetNewsSucceededEvent(newsFeed);
            }

            IsOperationInProgress = false;
        }

        private string GetNewsURL()
        {
            var sb = new StringBuilder();
            // The URL is the base constant unchanged; the builder appends nothing else.
            sb.Append(k_baseDownloadURL);
            return sb.ToString();
        }

        /// <summary>
        /// Returns true only when a cached feed was found, deserialized and sent to the success
        /// callback, with the busy flag already cleared; on false the caller decides whether to
        /// download or report failure.
        /// </summary>
        private bool AttemptToLoadFromCache(bool a_allowExpiredCache = false)
        {
            if (NewsFeedCache.HasValidCache(a_allowExpiredCache))
            {
                Debug.Log("Valid cache. Loading from cache");
                NewsFeed newsFeed = NewsFeedCache.LoadFromCache();
                if (newsFeed != null)
                {
                    Debug.Log("Loaded from cache");
                    if (OnGetNewsSucceededEvent != null)
                    {
                        OnGetNewsSucceededEvent(newsFeed);
                    }

                    IsOperationInProgress = false;
                    return true;
                }
                else
                {
                    Debug.Log("Failed to load from cache");
                }
            }
            return false;
        }

        private void CreateHelper()
        {
            if(m_helper != null)
            {
                return;
            }

            var helperGO = new GameObject("GoogleSheetsNewsFeedService Helper");
            UnityEngine.Object.DontDestroyOnLoad(helperGO);
            m_helper = helperGO.AddComponent<GoogleSheetsNewsFeedServiceHelper>();
        }

        /// <summary>
        /// The sheet can yield several feeds; the first whose LanguageCode equals the current code
        /// is returned, and null when none matches, which the caller treats as a parse failure.
        /// </summary>
        private NewsFeed GetsNewsFeedForCurrentLanguageFromTSV(string[] a_tsvText)
        {
            NewsFeed[] newsFeeds = NewsFeedTSVParsing.LoadNewsFeedFromTSVText(a_tsvText);
            if (newsFeeds == null)
            {
                return null;
            }

            string currentLanguageCode = NewsFeedLanguage.GetCodeForCurrentLanguage();
            for(int i = 0; i < newsFeeds.Length; ++i)
            {
                if (newsFeeds[i].LanguageCode == currentLanguageCode)
                {
                    return newsFeeds[i];
                }
            }

            return null;
        }
    }

    public class GoogleSheetsNewsFeedServiceHelper : MonoBehaviour
    {
    }
}
