/*
 * Holds one serialized set of fog, ambient, flare, halo, shadow-distance and reflection values.
 * Apply copies them into the global RenderSettings and QualitySettings. Nothing is written until
 * Apply is called. The static Instance is set by Awake and cleared by OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

[Serializable]
public class UserRenderSettings
{
    public bool fog;
    public Color fogColor = Color.black;
    public float fogDensity = 0.0f;
    public float fogStartDistance = 1.0f;
    public float fogEndDistance = 10.0f;
    public FogMode fogMode = FogMode.ExponentialSquared;
    public Color ambientLight = Color.black;
    public float flareFadeSpeed = 0.5f;
    public float flareStrength = 0.5f;
    public float haloStrength = 1.0f;
    public float shadowDistance = 40.0f;
    public DefaultReflectionMode reflectionMode = DefaultReflectionMode.Custom;
    public float reflectionIntensity = 1.0f;
    public Cubemap customReflection;
    /// <summary>
    /// Gates all three reflection fields in Apply. reflectionMode and reflectionIntensity are
    /// ignored too while this is false.
    /// </summary>
    public bool useCustomReflection;
}

public class RenderSettingsOverride : MonoBehaviour, IGlobalSingleton
{
    public static RenderSettingsOverride Instance { get; private set; }

    [SerializeField]
    private UserRenderSettings renderSettings;

    private void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        // Clears the field without checking which instance is registered.
        Instance = null;
    }

    public bool HasInstance
    {
        get { return (Instance != null); }
    }

    /// <summary>
    /// Writes process-wide settings, so the values stay in force after this component is destroyed,
    /// until something else overwrites them.
    /// </summary>
    public void Apply()
    {
        RenderSettings.fog = renderSettings.fog;
        RenderSettings.fogColor = renderSettings.fogColor;
        RenderSettings.fogDensity = renderSettings.fogDensity;
        RenderSettings.fogStartDistance = renderSettings.fogStartDistance;
        RenderSettings.fogEndDistance = renderSettings.fogEndDistance;
        RenderSettings.fogMode = renderSettings.fogMode;
        RenderSettings.ambientLight = renderSettings.ambientLight;
        RenderSettings.flareFadeSpeed = renderSettings.flareFadeSpeed;
        RenderSettings.flareStrength = renderSettings.flareStrength;
        RenderSettings.haloStrength = renderSettings.haloStrength;
        // Shadow distance lives in QualitySettings rather than RenderSettings, and is set for the
        // active quality level.
        QualitySettings.shadowDistance = renderSettings.shadowDistance;

        // When this is false, the reflection settings already in force stay untouched.
        if (renderSettings.useCustomReflection)
        {
            RenderSettings.defaultReflectionMode = renderSettings.reflectionMode;
            RenderSettings.reflectionIntensity = renderSettings.reflectionIntensity;
            RenderSettings.customReflection = renderSettings.customReflection;
        }       
    }
}
