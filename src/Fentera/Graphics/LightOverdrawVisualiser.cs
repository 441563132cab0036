using UnityEngine;

namespace Fentera.Graphics
{
    /// <summary>
    /// Debug view on a camera: while enabled the camera renders every object with a shader that adds up the lights
    /// touching each pixel, depicting the overdraw caused by lights. Removing it restores the camera.
    /// </summary>
    [RequireComponent( typeof( Camera ) )]
    public class LightOverdrawVisualiser : MonoBehaviour
    {
        private const string k_shaderName = "Hidden/Debug Light Overdraw";

        private Camera m_camera;
        private RenderingPath m_renderingPath;

        private void OnEnable()
        {
            m_camera = GetComponent<Camera>();
            // Saved so that OnDisable can give the camera back its own path.
            m_renderingPath = m_camera.renderingPath;

            // Lights are counted per object pass, so only the forward path shows them
            m_camera.renderingPath = RenderingPath.Forward;
            // With a tag given, objects whose shader has no matching RenderType subshader in the
            // replacement are not drawn.
            m_camera.SetReplacementShader( Shader.Find( k_shaderName ), "RenderType" );
        }

        private void OnDisable()
        {
            // The camera may already be destroyed when this is disabled during teardown.
            if ( m_camera )
            {
                m_camera.ResetReplacementShader();
                m_camera.renderingPath = m_renderingPath;
            }
        }
    }
}
