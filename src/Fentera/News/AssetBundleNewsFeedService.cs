/*
 * Loads a news feed on PS4 and Xbox One from a JSON text asset in the "news" asset bundle; the
 * DependencyService attribute registers it as the INewsFeedService for those platforms.
 * GetNewsFeedAsync ignores overlapping requests through IsOperationInProgress, creates a
 * persistent helper MonoBehaviour on first use and runs the DownloadNews coroutine on it, because
 * the service is not a component. The coroutine waits for the AssetBundleManager, loads the asset
 * at a path built from the platform and language codes, and parses it with JsonUtility. It reports
 * through at most one of the two event callbacks and clears the busy flag on each of its exits.
 */
using System;
using System.Collections;
using System.Text;
using Fentera.IOC;
using UnityEngine;

namespace Fentera.News
{
    [DependencyService(typeof(INewsFeedService), RuntimePlatform.PS4, RuntimePlatform.XboxOne)]
    public class AssetBundleNewsFeedService : INewsFeedService
    {
        public Action<string> OnGetNewsFailedEvent { get; set; }

        public Action<NewsFeed> OnGetNewsSucceededEvent { get; set; }

        /// <summary>
        /// Set true when a request starts and false on each coroutine exit; a call made while it is
        /// true is ignored, not queued.
        /// </summary>
        public bool IsOperationInProgress { get; private set; }

        private const string k_baseFileName = "News";

        private const string k_baseFileExtenstion = ".json";

        private const string k_assetBundleName = "news";

        

        private AssetBundleNewsFeedServiceHelper m_helper;

        public void GetNewsFeedAsync()
        {
            if (IsOperationInProgress)
            {
                // Already loading the news feed
                return;
            }

            IsOperationInProgress = true;

            Debug.Log(GetNewsURLForCurrentLanguage());

            CreateHelper();
            // The coroutine runs on the helper, which is marked DontDestroyOnLoad, so scene loads
            // do not stop it.
            m_helper.StartCoroutine(DownloadNews());
        }

        private IEnumerator DownloadNews()
        {
            // Wait until the AssetBundleManager exists
            while (AssetBundleManager.Instance == null)
            {
                yield return null;
            }

            AssetBundleLoadAssetOperation request = AssetBundleManager.Instance.LoadAssetAsync<TextAsset>(k_assetBundleName, GetNewsURLForCurrentLanguage());
            if (request == null)
            {
                if (OnGetNewsFailedEvent != null)
                {
                    OnGetNewsFailedEvent("News file not found for this platform and language");
                }
                IsOperationInProgress = false;
                yield break;
            }

            // Stepping the load operation by hand and yielding its Current lets this coroutine
            // wait on the bundle load without starting a second coroutine.
            while(request.MoveNext())
            {
                yield return request.Current;
            }

            TextAsset newsJson = request.GetAsset<TextAsset>();
            if (newsJson == null)
            {
                if (OnGetNewsFailedEvent != null)
                {
                    OnGetNewsFailedEvent("News file not found for this platform and language");
                }
                IsOperationInProgress = false;
                yield break;
            }

            NewsFeed newsFeed = null;
            try
            {
                // A JSON exception is logged and turned into null, so it takes the same failure
                // path as an empty result.
                newsFeed = JsonUtility.FromJson<NewsFeed>(newsJson.text);
            }
            catch(Exception e)
            {
                Debug.LogException(e);
                newsFeed = null;
            }

            if (newsFeed == null)
            {
                if (OnGetNewsFailedEvent != null)
                {
                    OnGetNewsFailedEvent("Failed to deserialize json");
                }
                IsOperationInProgress = false;
                yield break;
            }

            if (OnGetNewsSucceededEvent != null)
            {
                OnGetNewsSucceededEvent(newsFeed);
            }

            IsOperationInProgress = false;
        }

        private void CreateHelper()
        {
            if (m_helper != null)
            {
                return;
            }

            var helperGO = new GameObject("AssetBundleNewsFeedService Helper");
            UnityEngine.Object.DontDestroyOnLoad(helperGO);
            m_helper = helperGO.AddComponent<AssetBundleNewsFeedServiceHelper>();
        }

        private string GetNewsURLForCurrentLanguage()
        {
            var sb = new StringBuilder();

            // Example: with platform code P and language code L the path is
            // Assets/Prefabs/NewsFeed/P/News_L.json, which serves as the asset name inside the
            // bundle.
            sb.Append("Assets/Prefabs/NewsFeed/");
            sb.Append(NewsFeedPlatform.GetCodeForCurrentPlatform());
            sb.Append('/');
            sb.Append(k_baseFileName);
            sb.Append('_');
            sb.Append(NewsFeedLanguage.GetCodeForCurrentLanguage());
            sb.Append(k_baseFileExtenstion);

            return sb.ToString();
        }
    }

    public class AssetBundleNewsFeedServiceHelper : MonoBehaviour
    {
    }
}
