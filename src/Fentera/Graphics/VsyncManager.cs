/*
 * Chooses the Unity vsync setting from a requested mode and, when adaptive vsync is on, drops to
 * unlocked vsync after a run of slow frames. It switches back to the requested mode after a longer
 * run of fast frames. The static Mode holds what is wanted and s_currentlyAppliedMode holds what
 * QualitySettings actually has, so the two differ while adaptation has fallen back. Every Apply
 * method writes vSyncCount and resets both frame streaks, so each change starts counting from
 * zero. Update on the live component drives the adaptation, and SyncToRefreshOverrride suspends
 * it.
 */
using UnityEngine;

namespace Fentera.Graphics
{
    /// <summary>
    /// The vsync manager handles switching between unlimited/uncapped, the refresh rate of the display, or half the refresh rate of the display for the target framerate based on the FPS
    /// Note: This class will not switch VSync modes if it has been set to unlimited in the graphics settings
    /// </summary>
    public class VsyncManager : MonoBehaviour, IGlobalSingleton
    {
        /// <summary>
        /// Maps to vSyncCount 0, 1 and 2 in the Apply methods below.
        /// </summary>
        public enum VSyncMode
        {
            Unlocked,
            Refresh,
            HalfRefresh,
        }
        
        //VsyncManager is a cheap singleton, used for basic scene setup / teardown
        private static VsyncManager s_instance;

        /// <summary>
        /// Should the vsync mode adapt to the FPS to reach the target framerate
        /// </summary>
        public static bool AdaptiveVsync
        {
            get { return s_adaptiveVsync; }
            set { s_adaptiveVsync = value; }
        }
        private static bool s_adaptiveVsync;

        /// <summary>
        /// The current VSync mode (the system will apply settings accordingly)
        /// </summary>
        public static VSyncMode Mode
        {
            get { return s_mode; }
            set
            {
                s_mode = value;
                ApplyVSyncSettings();
            }
        }
        /// <summary>
        /// Setting Mode through the property applies it immediately. Adaptation then only moves
        /// s_currentlyAppliedMode between this value and Unlocked.
        /// </summary>
        private static VSyncMode s_mode = VSyncMode.Refresh;
        private static VSyncMode s_currentlyAppliedMode = VSyncMode.Refresh;

        /// <summary>
        /// Consecutive-frame streaks: a good frame zeroes the bad count and a bad frame zeroes the
        /// good count.
        /// </summary>
        private static int s_badFrameCount;
        private static int s_goodFrameCount;

        /// <summary>
        /// Counts frames spent while Unlocked is applied, and restarts at zero each time Unlocked
        /// is applied.
        /// </summary>
        private static int s_missedFrames;

        /// <summary>
        /// Slack in milliseconds added to the frame budget, so that timing jitter just over the
        /// budget does not count as a bad frame.
        /// </summary>
        private const float k_timeEpsilon = 0.1f;
        /// <summary>
        /// Falling back needs 5 bad frames in a row, while recovering needs 20 good frames in a
        /// row, which stops rapid flip-flopping.
        /// </summary>
        private const int k_requiredBadFramesBeforeModeChange = 5;
        private const int k_requiredGoodFramesBeforeModeChange = 20;

        [DebugCategory("Options")]
        [Debug("Display VSync Stats", "Displays stats relating to adaptive vsync")]
        public static bool DisplayStats { get; set; }

        public static bool SyncToRefreshOverrride { get; set; }

        private int RefreshRate { get { return Screen.currentResolution.refreshRate; } }

        static VsyncManager()
        {
            SyncToRefreshOverrride = false;
        }

        /// <summary>
        /// Applies whatever Mode currently requests and discards any adaptive fallback.
        /// </summary>
        public static void ApplyVSyncSettings()
        {
            switch(Mode)
            {
                case VSyncMode.Unlocked:
                    ApplyUnlockedSettings();
                    break;
                case VSyncMode.Refresh:
                    ApplyRefreshSettings();
                    break;
                case VSyncMode.HalfRefresh:
                    ApplyHalfRefreshSettings();
                    break;
            }
        }

        private static void ApplyUnlockedSettings()
        {
            s_missedFrames = 0;

            s_currentlyAppliedMode = VSyncMode.Unlocked;
            // A targetFrameRate of -1 together with vSyncCount 0 leaves the frame rate uncapped.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = -1;
            s_badFrameCount = 0;
            s_goodFrameCount = 0;
        }

        private static void ApplyRefreshSettings()
        {
            s_currentlyAppliedMode = VSyncMode.Refresh;
            QualitySettings.vSyncCount = 1;
            Application.targetFrameRate = -1;
            s_badFrameCount = 0;
            s_goodFrameCount = 0;
        }

        private static void ApplyHalfRefreshSettings()
        {
            s_currentlyAppliedMode = VSyncMode.HalfRefresh;
            QualitySettings.vSyncCount = 2;
            Application.targetFrameRate = -1;
            s_badFrameCount = 0;
            s_goodFrameCount = 0;
        }

        public bool HasInstance
        {
            get { return (s_instance != null); }
        }

        void Awake()
        {
            // The most recent Awake wins. OnDestroy clears the field only when this component is
            // still the one registered, so destroying an older duplicate keeps the newer one.
            s_instance = this;
        }

        void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
        }

        private void Update()
        {
            // While the override is set, a fallback to Unlocked is undone and adaptive counting is
            // skipped. A requested Mode of Unlocked is left as it is.
            if (SyncToRefreshOverrride)
            {
                if (Mode == VSyncMode.Refresh && s_currentlyAppliedMode != VSyncMode.Refresh)
                {
                    ApplyRefreshSettings();
                }

                if (Mode == VSyncMode.HalfRefresh && s_currentlyAppliedMode != VSyncMode.HalfRefresh)
                {
                    ApplyHalfRefreshSettings();
                }

                return;
            }

            if (s_currentlyAppliedMode == VSyncMode.Unlocked)
            {
                s_missedFrames++;
            }

            // The missed-frame count above still advances on these early-return paths.
            if (!AdaptiveVsync || Mode == VSyncMode.Unlocked)
            {
                return;
            }

            float unscaledDeltaTimeMS = Time.unscaledDeltaTime * 1000.0f;

            // At 60 Hz a frame is 16.67 ms, so a frame counts as good below 16.77 ms. A refresh
            // rate of 0 would make this infinite, and every frame would then count as good.
            float frameLenghtRefreshMS = 1000.0f / RefreshRate;
            float frameLenghtHalfRefreshMS = frameLenghtRefreshMS * 2.0f;

            if (Mode == VSyncMode.Refresh)
            {
                if (unscaledDeltaTimeMS < frameLenghtRefreshMS + k_timeEpsilon)
                {
                    s_goodFrameCount++;
                    s_badFrameCount = 0;
                }
                else
                {
                    s_badFrameCount++;
                    s_goodFrameCount = 0;
                }

                // Recovery is checked before fallback. On the frame that recovers, the bad count
                // is already 0, so the second check cannot fire.
                if (s_currentlyAppliedMode != VSyncMode.Refresh && s_goodFrameCount >= k_requiredGoodFramesBeforeModeChange)
                {
                    ApplyRefreshSettings();
                }

                if (s_currentlyAppliedMode != VSyncMode.Unlocked && s_badFrameCount >= k_requiredBadFramesBeforeModeChange)
                {
                    ApplyUnlockedSettings();
                }
            }
            else if (Mode == VSyncMode.HalfRefresh)
            {
                // At 60 Hz the half-refresh budget is 33.33 ms, so a frame counts as good below
                // 33.43 ms.
                if (unscaledDeltaTimeMS < frameLenghtHalfRefreshMS + k_timeEpsilon)
                {
                    s_goodFrameCount++;
                    s_badFrameCount = 0;
                }
                else
                {
                    s_badFrameCount++;
                    s_goodFrameCount = 0;
                }

                if (s_currentlyAppliedMode != VSyncMode.HalfRefresh && s_goodFrameCount >= k_requiredGoodFramesBeforeModeChange)
                {
                    ApplyHalfRefreshSettings();
                }

                if (s_currentlyAppliedMode != VSyncMode.Unlocked && s_badFrameCount >= k_requiredBadFramesBeforeModeChange)
                {
                    ApplyUnlockedSettings();
                }
            }
        }
    }
}
