/*
 * Fetches the news feed for the current platform and language, preferring a cache and otherwise
 * downloading a JSON file. GetNewsFeedAsync uses IsOperationInProgress to block overlapping
 * requests, checks language and platform support, tries the cache, and only then starts the
 * DownloadNews coroutine on a MonoBehaviour helper. Each exit path reports its outcome through
 * OnGetNewsFailedEvent or OnGetNewsSucceededEvent when a listener is set, and clears
 * IsOperationInProgress. A failed download, unreadable JSON or a version mismatch falls back to
 * the cache, with expired entries allowed, before failure is reported.
 */
using Fentera.IOC;
using System;
using System.Collections;
using System.Text;
using UnityEngine;

namespace Fentera.News
{
    [DependencyService(typeof(INewsFeedService), RuntimePlatform.WindowsPlayer, RuntimePlatform.WindowsEditor, RuntimePlatform.OSXPlayer, RuntimePlatform.OSXEditor, RuntimePlatform.LinuxPlayer)]
    public class S3NewsFeedService : INewsFeedService
    {
        /// <summary>
        /// DownloadNews rejects downloaded feeds whose Version differs from this value.
        /// </summary>
        private const int k_newsFeedVersion = 1;
        private const string k_baseDownloadURL = "https://newsfeed-bucket.example/NewsFeed/";
        private const string k_baseFileName = "News";
        private const string k_baseFileExtenstion = ".json";

        /// <summary>
        /// Created once by CreateHelper and then reused; the coroutine runs on it because this
        /// class is not a MonoBehaviour.
        /// </summary>
        private S3NewsFeedServiceHelper m_helper;
        
        #region Listener References
        public Action<string> OnGetNewsFailedEvent { get; set; }
        public Action<NewsFeed> OnGetNewsSucceededEvent { get; set; }
        public bool IsOperationInProgress { get; private set; }
        #endregion

        #region Public Interface

        public void GetNewsFeedAsync()
        {
            // A second call while a request is running returns silently with no callback, so only
            // the first request's result is delivered.
            if(IsOperationInProgress)
            {
                return;
            }

            // Set before any check, so every later return path, including a synchronous cache hit,
            // must clear it.
            IsOperationInProgress = true;

            // Create MonoBehaviour helper
            CreateHelper();

            // check if we can get language
            if(!NewsFeedLanguage.CanGetNewsForCurrentLanguage())
            {
                if (OnGetNewsFailedEvent != null)
                {
                    OnGetNewsFailedEvent("Cannot get news feed for current language");
                }
                IsOperationInProgress = false;
                return;
            }

            // check if we can get news for the current platform
            if (!NewsFeedPlatform.CanGetNewsForCurrentPlatform())
            {
                if (OnGetNewsFailedEvent != null)
                {
                    OnGetNewsFailedEvent("Cannot get news feed for current platform");
                }
                IsOperationInProgress = false;
                return;
            }
                        
            // first try to load from cache
            if(AttemptToLoadFromCache())
            {
                // On a cache hit, AttemptToLoadFromCache has already fired the success callback
                // and cleared the flag, all before this method returns.
                return;
            }

            // Get from network
            m_helper.StartCoroutine(DownloadNews());
        }

        /// <summary>
        /// Runs over several frames. It waits for the request, then checks in order for a request
        /// error, a JSON parse failure and a version mismatch. Each failure first retries the cache
        /// with expired entries allowed and reports failure only if that also misses. Only a feed
        /// that passes all three checks is saved to the cache and reported as a success.
        /// </summary>
        private IEnumerator DownloadNews()
        {
            Debug.Log("Getting news feed via S3");

            Debug.Log("News download url: " + GetNewsURLForCurrentLanguage());

            WWW www = new WWW(GetNewsURLForCurrentLanguage());
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Error downloading news: " + www.error);
                if (AttemptToLoadFromCache(true))
                {
                    // IsOperationInProgress is set in AttemptToLoadFromCache
                    yield break;
                }

                // respond with failure event.
                if (OnGetNewsFailedEvent != null)
                {
                    OnGetNewsFailedEvent("Error downloading news: " + www.error);
                }
                IsOperationInProgress = false;
                yield break;
            }
            
            NewsFeed newsFeed = null;

            // A parse exception is logged and turned into a null feed, so the single null check
            // below handles both a throw and a null result.
            try
            {
                // Decode JSON to News object
                newsFeed = JsonUtility.FromJson<NewsFeed>(www.text);
            }
            catch(Exception e)
            {
                Debug.LogException(e);
                newsFeed = null;
            }

            if(newsFeed == null)
            {
                Debug.LogError("Failed to deserialize json");

                // try to load from cache
                if (AttemptToLoadFromCache(true))
                {
                    // IsOperationInProgress is set in AttemptToLoadFromCache
                    yield break;
                }
                
                if (OnGetNewsFailedEvent != null)
                {
                    OnGetNewsFailedEvent("Failed to deserialize json");
                }
                IsOperationInProgress = false;
                yield break;
            }

            // Validate version
            if(newsFeed.Version != k_newsFeedVersion)
            {
                Debug.LogErrorFormat("Downloaded newsfeed version {0} does not match current client version {1}", newsFeed.Version, k_newsFeedVersion);

                // try to load from cache
                if (AttemptToLoadFromCache(true))
                {
                    // IsOperationInProgress is set in AttemptToLoadFromCache
                    yield break;
                }
                
                if (OnGetNewsFailedEvent != null)
                {
                    OnGetNewsFailedEvent("Downloaded newsfeed version does not match current client version");
                }
                IsOperationInProgress = false;
                yield break;
            }

            // Saved before the success callback, so the cache already holds this feed even if a
            // listener throws.
            NewsFeedCache.SaveToCache(newsFeed);

            if (OnGetNewsSucceededEvent != null)
            {
                OnGetNewsSucceededEvent(newsFeed);
            }
            IsOperationInProgress = false;
        }
        #endregion

        #region Private
        /// <summary>
        /// Concatenates the base URL, platform code, '/', base name, '_', language code and
        /// extension; for French on Steam the result ends in STEAM/News_FR.json.
        /// </summary>
        private string GetNewsURLForCurrentLanguage()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(k_baseDownloadURL);
            sb.Append(NewsFeedPlatform.GetCodeForCurrentPlatform());
            sb.Append('/');
            sb.Append(k_baseFileName);
            sb.Append('_');
            sb.Append(NewsFeedLanguage.GetCodeForCurrentLanguage());
            sb.Append(k_baseFileExtenstion);

            return sb.ToString();
        }

        /// <summary>
        /// Returns true only when NewsFeedCache.HasValidCache reports an entry and LoadFromCache
        /// returns a non-null feed, and in that case it fires the success callback and clears
        /// IsOperationInProgress itself. a_allowExpiredCache is passed straight to HasValidCache:
        /// it is false for the first attempt and true for the fallbacks after a failed download. On
        /// false it does nothing else, and the caller reports the failure.
        /// </summary>
        private bool AttemptToLoadFromCache(bool a_allowExpiredCache = false)
        {
            // try to load from cache
            if (NewsFeedCache.HasValidCache(a_allowExpiredCache))
            {
                Debug.Log("Valid cache. Loading from cache");
                NewsFeed newsFeedFromCache = NewsFeedCache.LoadFromCache();
                if (newsFeedFromCache != null)
                {
                    Debug.Log("Loaded from cache");
                    if (OnGetNewsSucceededEvent != null)
                    {
                        OnGetNewsSucceededEvent(newsFeedFromCache);
                    }
                    IsOperationInProgress = false;
                    return true;
                }
                else
                {
                    Debug.Log("Failed to load from cache");
                }
            }

            Debug.Log("Cache is not valid");

            return false;
        }

        /// <summary>
        /// The helper object is marked DontDestroyOnLoad so a running download coroutine survives
        /// scene changes, and the null check makes repeated calls reuse it.
        /// </summary>
        private void CreateHelper()
        {
            // Create S3 MonoBehaviour Helper if necessary
            if (m_helper != null) return;
            GameObject newsFeedHelper = new GameObject("S3NewsFeedService Helper");
            GameObject.DontDestroyOnLoad(newsFeedHelper);
            m_helper = newsFeedHelper.AddComponent<S3NewsFeedServiceHelper>();
        }
        #endregion
    }

    /// <summary>
    /// Helper class for S3NewsFeedService to run coroutine.
    /// Separating the coroutine from the service is needed 
    /// because code in the application that does not hold
    /// a MonoBehaviour reference cannot stop any Coroutine
    /// that it starts.
    /// </summary>
    public class S3NewsFeedServiceHelper : MonoBehaviour
    { }
}
