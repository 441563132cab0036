/*
 * Levels for the quality settings to choose from. In the Toggle kinds, Off comes before the
 * levels, so a field left at its default value 0 is Off.
 */
namespace Fentera.Quality
{
    public enum TriLevelQualitySetting
    {
        Low,
        Mid,
        High
    }

    public enum TriLevelToggleQualitySetting
    {
        Off,
        Low,
        Mid,
        High
    }

    public enum QuadLevelToggleQualitySetting
    {
        Off,
        Low,
        Mid,
        High,
        VeryHigh
    }

    public enum DualLevelToggleQualitySetting
    {
        Off,
        Low,
        High
    }

    public enum AntiAliasingSetting
    {
        Off,
        FXAA,
        SMAA_4x,
        SMAA_8x,
        SMAA_16x,
        TAA
    }
}
