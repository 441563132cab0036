using System;

namespace Fentera.Platform.Models
{
    /// <summary>
    /// Additional content (DLC) as a platform's store knows it.
    /// </summary>
    [Serializable]
    public class PlatformAdditionalContent
    {
        /// <summary>
        /// Cast to uint when passed to Steam.
        /// </summary>
        public int SteamDLCAppID;
    }
}
