/*
 * Publishes this object's world Y position and its two fade settings as global shader floats every
 * frame, in edit mode as well as play mode, so any shader that reads those globals sees the
 * current values. Awake resolves the property IDs that Update then uses. When selected, it draws a
 * flat green outline at the object's position.
 */
using UnityEngine;

namespace Fentera.Graphics
{
    [ExecuteInEditMode]
    public class ThrallPortal: MonoBehaviour
    {
        /// <summary>
        /// Property IDs are cached once so that Update can set the globals by integer instead of by
        /// string every frame.
        /// </summary>
        int m_portalPositionYID;
        int m_portalFadeDistanceID;
        int m_portalFadeSmoothnessID;

        [SerializeField]
        [Range(0.0f, 15.0f)]
        float m_fadeDistance = 5.0f;

        [SerializeField]
        [Range(0.0f, 5.0f)]
        float m_fadeSmoothness = 4.0f;

        public float FadeDistance
        {
            get { return m_fadeDistance; }
            set { m_fadeDistance = value; }
        }

        public float FadeSmoothness
        {
            get { return m_fadeSmoothness; }
            set { m_fadeSmoothness = value; }
        }
        
        void Awake()
        {
            m_portalPositionYID = Shader.PropertyToID("_ThrallPortalPositionY");
            m_portalFadeDistanceID = Shader.PropertyToID("_ThrallPortalFadeDistance");
            m_portalFadeSmoothnessID = Shader.PropertyToID("_ThrallPortalFadeSmoothness");
        }

        void Update()
        {
            // The globals are shared by every material, so with more than one enabled instance,
            // the last one to update in a frame wins.
            Shader.SetGlobalFloat(m_portalPositionYID, transform.position.y);
            Shader.SetGlobalFloat(m_portalFadeDistanceID, FadeDistance);
            Shader.SetGlobalFloat(m_portalFadeSmoothnessID, FadeSmoothness);
        }

        void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.green;
            // The 0.01 height makes the box a nearly flat 10 by 10 square on the XZ plane.
            Gizmos.DrawWireCube(transform.position, new Vector3(10.0f, 0.01f, 10.0f));
        }
    }
}
