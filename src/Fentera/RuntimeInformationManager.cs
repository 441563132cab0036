using UnityEngine;

namespace Fentera
{
    /// <summary>
    /// QA overlay: while enabled, shows the runtime information testers report with a bug (platform, framerate,
    /// resolution and graphics device) in the corner of the screen. Made by the debug menu's
    /// "Debug Runtime Information" option, which enables and disables it.
    /// </summary>
    public class RuntimeInformationManager : MonoBehaviour
    {
        private static RuntimeInformationManager s_instance;
        public static RuntimeInformationManager Instance { get { return s_instance; } }

        // How much of each new frame time goes into the shown average
        private const float k_frameTimeSmoothing = 0.1f;

        private float m_frameTime;

        private void Awake()
        {
            // The newest instance takes the slot. OnDestroy clears it only if it still holds this
            // one, so destroying an older copy never unsets a newer one.
            s_instance = this;
            DontDestroyOnLoad( gameObject );
        }

        private void OnDestroy()
        {
            if ( s_instance == this )
            {
                s_instance = null;
            }
        }

        private void Update()
        {
            // Unscaled, so a paused or slowed game (timeScale 0) doesn't show as a frozen
            // framerate.
            float frameTime = Time.unscaledDeltaTime;
            // While the average is still 0 the first sample is taken as it is. After that it is a
            // moving average: 16ms averaged with a 26ms frame gives 17ms.
            m_frameTime = m_frameTime <= 0.0f ? frameTime : Mathf.Lerp( m_frameTime, frameTime, k_frameTimeSmoothing );
        }

        private void OnGUI()
        {
            GUI.Label( new Rect( 10, 10, 400, 100 ), GetInformation() );
        }

        private string GetInformation()
        {
            // Shows "-" until a frame has been timed, which avoids dividing by zero.
            string fps = m_frameTime > 0.0f ? ( 1.0f / m_frameTime ).ToString( "0.0" ) : "-";
            return Application.platform + "\n"
                + "FPS: " + fps + " (" + ( m_frameTime * 1000.0f ).ToString( "0.0" ) + "ms)\n"
                + Screen.width + "x" + Screen.height + "\n"
                + SystemInfo.graphicsDeviceName;
        }
    }
}
