/*
 * Fallback news service that never fetches anything: GetNewsFeedAsync immediately invokes the
 * failure callback when one is set, and IsOperationInProgress is never assigned, so it stays
 * false.
 */
using Fentera.IOC;
using System;
using UnityEngine;

namespace Fentera.News
{
    [DependencyService(typeof(INewsFeedService))]
    public class NullNewsFeedService : INewsFeedService
    {
        #region Listener References
        public Action<string> OnGetNewsFailedEvent { get; set; }
        public Action<NewsFeed> OnGetNewsSucceededEvent { get; set; }
        #endregion

        #region Public Interface

        public bool IsOperationInProgress { get; private set; }

        public void GetNewsFeedAsync()
        {
            if(OnGetNewsFailedEvent != null)
            {
                OnGetNewsFailedEvent("News not available on this platform");
            }
        }
        #endregion
    }
}
