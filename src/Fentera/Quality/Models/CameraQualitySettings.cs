/*
 * Holds the camera quality choices that CameraQualityManager reads and applies.
 */
using Fentera.Settings;

namespace Fentera.Quality.Models {
    /// <summary>
    /// SettingPCOnly and the Name and Icon overrides describe how this group is presented. The
    /// _Camera and other underscore-prefixed names are used as given.
    /// </summary>
    [System.Serializable]
    [SettingPCOnly]
    public class CameraQualitySettings : BaseSettings {
        public override string Name { get { return "_Camera"; } }
        public override string Icon { get { return "gui_settings_graphics_icon"; } }

        /// <summary>
        /// Supplies four option labels for the four levels that ApplyQualitySettings handles: Off,
        /// Low, Mid and High.
        /// </summary>
        [SettingName("Ambient Occlusion")]
        [SettingOptionNames(new string[] { "_Off", "_Low", "_Medium", "_High" })]
        public TriLevelToggleQualitySetting ScreenSpaceAmbientOcclusion;

        [SettingName("Antialiasing")]
        public AntiAliasingSetting AntiAliasing;

        [SettingName("Depth Of Field")]
        public DualLevelToggleQualitySetting DepthOfField;

        [SettingName("Chromatic Aberration")]
        public bool ChromaticAberration;

        [SettingName("Dithering")]
        public bool Dithering;

        /// <summary>
        /// Bloom defaults to High, which also allows Glare in CameraQualityManager.
        /// </summary>
        [SettingName("Bloom")]
        public DualLevelToggleQualitySetting Bloom = DualLevelToggleQualitySetting.High;
    }
}
