using System.Threading;
using UnityEngine;

namespace Fentera
{
    /// <summary>
    /// Debug stress on the frame loop: periods of 5 good frames, followed by 5 frames held for over 100ms, to see
    /// how the game copes with a hitching framerate. Added to and removed from the Game object by the debug menu.
    /// </summary>
    public class FramerateDestroyer : MonoBehaviour
    {
        private const int k_periodFrames = 5;
        private const int k_slowFrameMilliseconds = 110;

        private int m_frame;

        private void Update()
        {
            // The second half of each period of 2 * k_periodFrames frames is slow
            if ( m_frame >= k_periodFrames )
            {
                // Blocks the main thread, stalling the whole frame. 110 ms keeps each slow frame
                // over 100 ms.
                Thread.Sleep( k_slowFrameMilliseconds );
            }
            // m_frame cycles 0 to 9, and frames 5 to 9 sleep.
            m_frame = ( m_frame + 1 ) % ( k_periodFrames * 2 );
        }
    }
}
