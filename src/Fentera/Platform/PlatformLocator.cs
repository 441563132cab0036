namespace Fentera.Platform
{
    /// <summary>
    /// Hands out the current platform: the platform singleton that the game instantiated for its build
    /// (SteamPlatform on Steam, DefaultPlatform elsewhere), else the NullPlatform while none exists.
    /// </summary>
    public static class PlatformLocator
    {
        /// <summary>
        /// One shared instance, so handlers subscribed to it stay attached across calls.
        /// </summary>
        private static NullPlatform m_nullPlatform = new NullPlatform();

        public static IPlatform GetCurrentPlatform()
        {
            // Steam is checked first, so it wins if both singletons exist.
            if ( SteamPlatform.Instance != null )
            {
                return SteamPlatform.Instance;
            }

            if ( DefaultPlatform.Instance != null )
            {
                return DefaultPlatform.Instance;
            }

            return m_nullPlatform;
        }
    }
}
