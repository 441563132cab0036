using UnityEngine;

namespace Fentera.News
{
    public static class NewsFeedPlatform
    {
        public const string NewsPlatformCodeSteam   = "STEAM";
        public const string NewsPlatformCodeGoG     = "GOG";
        public const string NewsPlatformCodeXboxOne = "XBOXONE";
        public const string NewsPlatformCodePS4     = "PS4";

        /// <summary>
        /// False only for a null or empty code. With the constant returned below it is always true.
        /// </summary>
        public static bool CanGetNewsForCurrentPlatform()
        {
            string code = GetCodeForCurrentPlatform();

            if(string.IsNullOrEmpty(code))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The returned code becomes the folder segment of the download URL.
        /// </summary>
        public static string GetCodeForCurrentPlatform()
        {
            // we only have one code right now because we just use steam for non-steam builds.
            return NewsPlatformCodeSteam;
        }
    }
}
