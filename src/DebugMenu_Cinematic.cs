/*
 * Static settings and actions for the debug menu's Cinematic group: flags for cinematic mode,
 * hidden UI and easy weapon combos, orbit camera values, slowdown timescale targets and camera
 * pivot overrides. Each member has a Debug attribute for its label and description and a
 * DebugCategory attribute for its group. Most numeric values also carry a DebugRange attribute.
 * The values are stored state only, and nothing in this class applies them.
 */
using UnityEngine;
using Fentera;
using Fentera.UI;

public static class DebugMenu_Cinematic
{
	/// <summary>
	/// DebugDontSaveOrLoad appears on this flag, HideUI and EasyWeaponCombo, but not on the orbit,
	/// slowdown or pivot values.
	/// </summary>
	[Debug("Cinematic Mode", "No combat hints, no damage numbers, no indicators, no DevUI, time dilation control with D-pad. 'D-pad Right' = 'Orbit' mode, 'D-pad Left' = 'Slowdown'")]
	[DebugCategory("Cinematic")]
	[DebugDontSaveOrLoad]
	static public bool CinematicMode { get; set; }

	[Debug("Hide UI", "Hide UI")]
	[DebugCategory("Cinematic")]
	[DebugDontSaveOrLoad]
	static public bool HideUI { get; set; }

	[Debug("Do Orbit", "Toggle 'orbit' mode.")]
	[DebugCategory("Cinematic")]
	static public bool DoOrbit { get; set; }

	[Debug("Orbit Distance", "Distance away from pivot.")]
	[DebugCategory("Cinematic")]
	[DebugRange(0f, 100f, 0.1f)]
	static public float OrbitDistance { get; set; }

	const string k_category = "Cinematic";

	[Debug("Orbit Tilt", "Tilt from pivot.")]
	[DebugCategory("Cinematic")]
	[DebugRange(0f, 100f, 1f)]
	static public float OrbitTilt { get; set; }

	/// <summary>
	/// Unlike the other orbit values, OrbitSpeed has no DebugRange attribute.
	/// </summary>
	[Debug("Orbit Speed", "Speed at which camera orbits.")]
	[DebugCategory("Cinematic")]
	static public float OrbitSpeed { get; set; }

	[Debug("SlowDown TimeScale", "The target timescale value for the 'slow down' effect.")]
	[DebugCategory("Cinematic")]
	[DebugRange(0f, 1f, 0.01f)]
	static public float SlowDownTimeScale { get; set; }

	/// <summary>
	/// SlowDownSmooth is paired with SlowDownTimeScale: that value is the target, and this one is
	/// the ramp time toward it.
	/// </summary>
	[Debug("SlowDown Smooth", "The time for timescale to ramp down to 'SlowDown TimeScale' value.")]
	[DebugCategory("Cinematic")]
	[DebugRange(0f, 5f, 0.01f)]
	static public float SlowDownSmooth { get; set; }

	/// <summary>
	/// Backing store that the FreeCameraPivots getter returns.
	/// </summary>
	static private bool s_freeCameraPivots;

    [Debug("Free Camera Pivots", "Toggle 'free camera pivots' mode. Only usable in combat.")]
    [DebugCategory("Cinematic")]
    static public bool FreeCameraPivots
    {
        get { return s_freeCameraPivots; }
        set
        {
        }
    }

    /// <summary>
    /// Backing store that the CameraPivotMin getter returns.
    /// </summary>
    static private float s_cameraPivotMin;

    [Debug("Camera Pivot Min", "The override value for camera pivot minimum distance, used when 'Free Camera Pivots' is enabled.")]
    [DebugCategory("Cinematic")]
    [DebugRange(0f, 100f, 0.1f)]
    static public float CameraPivotMin
    {
        get { return s_cameraPivotMin; }
        set
        {
        }
    }

    /// <summary>
    /// Backing store that the CameraPivotMax getter returns.
    /// </summary>
    static private float s_cameraPivotMax;

    [Debug("Camera Pivot Max", "The override value for camera pivot maximum distance, used when 'Free Camera Pivots' is enabled.")]
    [DebugCategory("Cinematic")]
    [DebugRange(0f, 100f, 0.1f)]
    static public float CameraPivotMax
    {
        get { return s_cameraPivotMax; }
        set
        {
        }
    }

	[Debug("Easy Weapon Combo", "Easy Weapon Combo")]
	[DebugCategory("Cinematic")]
	[DebugDontSaveOrLoad]
	static public bool EasyWeaponCombo { get; set; }

	[Debug("Enable Time Dilation", "Enable time dilation controls, it will bust your bindings though.")]
	[DebugCategory("Cinematic")]
	static public void EnableTimeDilation()
	{
	}
}
