/*
 * Holds static debug-menu entries in the Options category. Some are flags: DisplayFPS and
 * CheckCleanup only store a value, while the two stats toggles create their manager GameObject on
 * first use and then enable or disable it. The rest are one-shot actions that reset control
 * bindings, clear voice play data, file a test bug, or hide the developer console.
 */
using UnityEngine;
using Fentera.Settings;
using Fentera;

public static class DebugMenu_Options
{
	private const string k_category = "Options";

	static private bool s_displayFPS;
	[Debug("Display FPS", "Displays fps using ingame gui to minimize usage of imgui")]
	[DebugCategory(k_category)]
	public static bool DisplayFPS
	{
		get
		{
			return s_displayFPS;
		}
		
		set
		{
			// Only stores the flag; nothing here shows or hides the display.
			s_displayFPS = value;
		}
	}

	private static bool s_debugRuntimeInformation;
	[Debug("Debug Runtime Information", "QA MODE ENGAGED")]
	[DebugCategory(k_category)]
	public static bool DebugRuntimeInformation
	{
		get
		{
			return s_debugRuntimeInformation;
		}
		set
		{
			s_debugRuntimeInformation = value;

			// The manager is created on any set, including false, so a component exists afterwards
			// either way.
			if (RuntimeInformationManager.Instance == null)
			{
				GameObject runtimeDebugManager = new GameObject("Runtime Information Manager");
				runtimeDebugManager.AddComponent<RuntimeInformationManager>();
			}

			// The instance is checked again, not assumed, so enabled is touched only once an
			// instance is actually available.
			if (RuntimeInformationManager.Instance != null)
			{
				RuntimeInformationManager.Instance.enabled = s_debugRuntimeInformation;
			}
		}
	}

	private static bool s_debugRealtimeStats;
	[Debug("Debug Realtime Stats", "Displays real time stats about the current level")]
	[DebugCategory(k_category)]
	public static bool DebugRealtimeStats
	{
		get
		{
			return s_debugRealtimeStats;
		}
		set
		{
			s_debugRealtimeStats = value;

			// Same lazy-creation pattern as DebugRuntimeInformation, for the realtime stat
			// manager.
			if (RealtimeStatDebugManager.Instance == null)
			{
				GameObject runtimeDebugManager = new GameObject("Realtime Stat Debug Manager");
				runtimeDebugManager.AddComponent<RealtimeStatDebugManager>();
			}

			if (RealtimeStatDebugManager.Instance != null)
			{
				RealtimeStatDebugManager.Instance.enabled = s_debugRealtimeStats;
			}
		}
	}

	[Debug("Default Control Bindings", "Reset controller and keyboard/mouse input bindings to defaults") ][DebugCategory(k_category)]
	private static void DefaultControlBindings()
	{
		if ( SettingsManager.Instance )
		{
			// Resets only the control settings, and does nothing when no SettingsManager exists.
			SettingsManager.Instance.RestoreSettingsToDefault( SettingsManager.Instance.ControlSettings, true, true );
		}
	}


	[Debug("Clear Voice Data", "Reset play counts for all voice clips") ][DebugCategory(k_category)]
	private static void ClearPlayedVoiceData()
	{
		ProfileManager profileManager = ProfileManager.Instance;
		if (profileManager != null)
		{
			Fentera.Data.ProfileData profile = profileManager.Profile;
			// The null-conditional skips the clear when no profile is loaded.
			profile?.VoiceClipData.Clear();
		}
	}

	private static bool s_checkCleanup = false;
	[Debug("Check Cleanup", "Don't reload the loader scene on reset") ][DebugCategory(k_category)]
	public static bool CheckCleanup
	{
		get { return s_checkCleanup; }
		set { s_checkCleanup = value; }
	}

	[Debug("Automatically Generate Bug", "")]
	[DebugCategory(k_category)]
	private static void SubmitAutomaticallyGeneratedBug()
	{
		// Random.Range with ints excludes the upper bound, so the suffix runs from 0 to 999 and
		// repeated test bugs get varied titles.
		Fentera.BugReporter.BugReporter.ReportBug("Test Generated Bug:" + Random.Range(0, 1000).ToString(), "Hello friend I am a test :)");
	}

	[Debug("Hide Debug Console", "Hides the debug console on platforms which have it even in release builds (switch!)")]
	[DebugCategory(k_category)]
	private static void HideDebugConsole()
	{
		Debug.developerConsoleVisible = false;
	}
}
