// Stand-in for Unity's Standard Assets image effects that the game switches and tunes on its cameras
// (CinematicEffects: AmbientOcclusion, AntiAliasing with SMAA, DepthOfField, ScreenSpaceReflection,
// TemporalAntiAliasing; ImageEffects: SunShafts). Written from the game's calls. They draw nothing: their
// settings keep what is set.
using UnityEngine;

namespace UnityStandardAssets.CinematicEffects
{
    public class AmbientOcclusion : MonoBehaviour
    {
        public enum SampleCount { Medium, High }

        public class Settings
        {
            public bool downsampling;
            public float radius;
            public SampleCount sampleCount;
        }

        public Settings settings = new Settings();
    }

    public class AntiAliasing : MonoBehaviour
    {
        public enum AAMethods { Smaa, Fxaa }

        private readonly SMAA m_smaa = new SMAA();

        public int method;

        // The settings of the method in use (SMAA's; the game tunes no other).
        public object current { get { return method == (int)AAMethods.Smaa ? m_smaa : null; } }
    }

    public class SMAA
    {
        public class QualitySettings
        {
            // The presets, lowest first, as the game picks them by index.
            public static readonly QualitySettings[] presetQualitySettings = { new QualitySettings(), new QualitySettings(), new QualitySettings() };
        }

        public class TemporalSettings
        {
            public bool enabled;
        }

        public QualitySettings quality = QualitySettings.presetQualitySettings[0];
        public TemporalSettings temporal = new TemporalSettings();
    }

    public class DepthOfField : MonoBehaviour
    {
        public enum QualityPreset { Simple, Medium, High }

        public class GlobalSettings
        {
            public QualityPreset quality;
        }

        public class BlurSettings
        {
            public float nearRadius;
            public float farRadius;
        }

        public GlobalSettings settings = new GlobalSettings();
        public BlurSettings blur = new BlurSettings();
    }

    public class ScreenSpaceReflection : MonoBehaviour
    {
    }

    public class TemporalAntiAliasing : MonoBehaviour
    {
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class SunShafts : MonoBehaviour
    {
    }
}
