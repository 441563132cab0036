/*
 * Holds values only and runs no logic of its own. CreateAssetMenu adds it to the editor's Create
 * menu, so each look is made and tuned as a separate asset. The fields fall into light and sky,
 * water and ground, fog and wind, and the manager reads them when it switches to this state.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Fentera.EnvironmentalStates
{
    // One look of the world (weather, light, water, fog, wind), an asset that EnvironmentStateManager
    // applies to the render settings and the global shader values.
    [CreateAssetMenu]
    public class EnvironmentState : ScriptableObject
    {
        public string Name;
        public EnvironmentStateType Type;
        public EnvironmentStateCaravanType CaravanType;
        public EnvironmentStateRegion Region;

        // Light and sky
        public GameObject SunLight;
        public bool SunContribution;
        public Material Skybox;
        /// <summary>
        /// Scales, tilings and tint or fog colours start at 1 or white, not at the 0 or clear black
        /// a field gets by default.
        /// </summary>
        public float EnvironmentLightingIntensity = 1f;
        /// <summary>
        /// This is Unity's ambient mode. Trilight uses all three colours below, while Flat uses
        /// only the sky colour.
        /// </summary>
        public AmbientMode AmbientMode;
        public Color AmbientSkyColor;
        public Color AmbientEquatorColor;
        public Color AmbientGroundColor;
        public Color GlobalTint = Color.white;
        public bool Lightning;
        public float LightningAmount;

        // Water and ground
        public float WaterLevel;
        public float Wetness;
        public Color WaterColor = Color.white;
        public float WaterTiling = 1f;
        public float WaterRippleTiling = 1f;
        public float WaterWaveSpeed;
        public float WaterWaveStrength;
        public float WaterWaveDirection;
        public float WaterDropRippleStrength;
        public Texture GlobalWaterWaveNormaMap;
        public Texture GlobalWaterDropRippleMap;
        public bool UseWaterCurve;
        /// <summary>
        /// Starts as a curve with no keys, and it is used only while UseWaterCurve is set.
        /// </summary>
        public AnimationCurve GlobalWaterCurve = new AnimationCurve();
        public float SecondaryLevel;
        public float SecondaryTiling = 1f;
        public VertexColorChannel SecondaryChannel;
        public Texture GlobalSecondaryMap;
        public Texture GlobalSecondaryMetallicMap;
        public Texture GlobalSecondaryNormalMap;
        public bool EnableSnow;

        // Fog
        public bool UseDistanceFog;
        public Color FogDistanceColor = Color.white;
        public float FogDistanceDensity;
        public bool UseHeightFog;
        /// <summary>
        /// Height fog has two layers with indices 0 and 1, and each has its own height, density,
        /// start distance and colour.
        /// </summary>
        public float FogHeight0;
        public float FogHeight1;
        public float FogHeightDensity0;
        public float FogHeightDensity1;
        public float FogStartDistance0;
        public float FogStartDistance1;
        public Color FogColor0 = Color.white;
        public Color FogColor1 = Color.white;
        public bool UseFogDensityCurve;
        /// <summary>
        /// Also starts with no keys, and it is used only while UseFogDensityCurve is set.
        /// </summary>
        public AnimationCurve FogDensityCurve = new AnimationCurve();

        public EnvironmentStateWindAmount WindAmount;

        // The vertex colour channel that paints the secondary ground layer (sent to the shaders as an int).
        public enum VertexColorChannel
        {
            Red,
            Green,
            Blue,
            Alpha,
        }
    }
}
