using UnityEngine;

namespace Fentera.Graphics
{
    /// <summary>
    /// Holds the stand-in objects of a scene that are shown in place of costly ones on low quality settings, so
    /// that they can be turned off and on together (the debug menu's "Disable/Enable Low Quality Objects").
    /// </summary>
    public class LowQualityObjectManager : MonoBehaviour
    {
        /// <summary>
        /// Entries may be null and are skipped.
        /// </summary>
        [SerializeField]
        private GameObject[] m_objects = new GameObject[0];

        public void DisableAll()
        {
            SetAllActive( false );
        }

        public void EnableAll()
        {
            SetAllActive( true );
        }

        /// <summary>
        /// Sets every listed object at once, so on and off always apply to the whole set. An empty
        /// array does nothing.
        /// </summary>
        private void SetAllActive( bool a_active )
        {
            foreach ( GameObject go in m_objects )
            {
                if ( go != null )
                {
                    go.SetActive( a_active );
                }
            }
        }
    }
}
