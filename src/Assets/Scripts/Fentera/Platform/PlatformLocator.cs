namespace Fentera.Platform
{
    /// <summary>
    /// Hands out the platform of the current build (Game.GetPlatform): its global singleton (SteamPlatform on Steam, DefaultPlatform elsewhere) once it exists, else the NullPlatform.
    /// </summary>
    public static class PlatformLocator
    {
        private static NullPlatform m_nullPlatform = new NullPlatform();

        public static IPlatform GetCurrentPlatform()
        {
            IPlatform platform = null;

            switch ( Game.GetPlatform() )
            {
                case Game.Platform.Steam:
                    platform = SteamPlatform.Instance;
                    break;

                default:
                    platform = DefaultPlatform.Instance;
                    break;
            }

            // a destroyed or not yet created singleton answers as no platform
            if ( platform == null || ( platform is UnityEngine.Object && ( platform as UnityEngine.Object ) == null ) )
            {
                return m_nullPlatform;
            }

            return platform;
        }
    }
}
