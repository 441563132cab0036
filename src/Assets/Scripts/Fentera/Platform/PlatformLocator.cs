using UnityEngine;

namespace Fentera.Platform
{
    /// <summary>
    /// Hands out the current platform: the platform singleton that the game instantiated for its build
    /// (SteamPlatform on Steam, DefaultPlatform elsewhere), else the NullPlatform while none exists.
    /// </summary>
    public static class PlatformLocator
    {
        private static NullPlatform m_nullPlatform = new NullPlatform();
        private static MonoBehaviour m_currentPlatform;

        public static IPlatform GetCurrentPlatform()
        {
            // a destroyed platform compares equal to null
            if ( m_currentPlatform == null )
            {
                m_currentPlatform = null;
                foreach ( MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>() )
                {
                    if ( behaviour is IPlatform )
                    {
                        m_currentPlatform = behaviour;
                        break;
                    }
                }
            }

            if ( m_currentPlatform == null )
            {
                return m_nullPlatform;
            }

            return m_currentPlatform as IPlatform;
        }
    }
}
