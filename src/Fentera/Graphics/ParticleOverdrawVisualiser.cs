using UnityEngine;

namespace Fentera.Graphics
{
    /// <summary>
    /// Debug view on a camera: while enabled the camera renders transparent objects (particles) additively in one
    /// flat colour and the rest in black, depicting the overdraw per pixel caused by particles. Removing it
    /// restores the camera.
    /// </summary>
    [RequireComponent( typeof( Camera ) )]
    public class ParticleOverdrawVisualiser : MonoBehaviour
    {
        private const string k_shaderName = "Hidden/Debug Particle Overdraw";

        private Camera m_camera;

        private void OnEnable()
        {
            m_camera = GetComponent<Camera>();
            // The replacement shader must be in the build for this view to show anything.
            m_camera.SetReplacementShader( Shader.Find( k_shaderName ), "RenderType" );
        }

        private void OnDisable()
        {
            // The camera may already be destroyed when this is disabled during teardown.
            if ( m_camera )
            {
                m_camera.ResetReplacementShader();
            }
        }
    }
}
