using System;

namespace Fentera.News
{
    /// <summary>
    /// Fetches the news feed shown on the start screen, and tells its listeners how the fetch went.
    /// </summary>
    public interface INewsFeedService
    {
        Action<string> OnGetNewsFailedEvent { get; set; }
        Action<NewsFeed> OnGetNewsSucceededEvent { get; set; }

        /// <summary>
        /// Lets callers avoid starting a second fetch while one is running.
        /// </summary>
        bool IsOperationInProgress { get; }

        void GetNewsFeedAsync();
    }
}
