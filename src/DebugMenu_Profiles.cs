/*
 * Holds static debug-menu entries for the player profile. The actions save progress, rerun the
 * profile upgrade check and re-initialise the player, or reset and save the profile. The flags are
 * plain stored values that the setters do not act on.
 */
using UnityEngine;
using Fentera;

public static class DebugMenu_Profiles
{
	private const string k_category = "Profile";
	private static bool m_history = false;
	
	[Debug("Save Progress", "Description goes here")]
	[DebugCategory(k_category)]
	private static void SaveProgress()
	{
		// ProfileManager.Instance is used without a null check here, unlike in ResetProfile.
		ProfileManager.Instance.SaveProgress();
	}

	[Debug("Trigger Profile Upgrade", "CheckForUpdate and Reinitalise the Player") ][DebugCategory( k_category )]
	private static void TriggerUpgrade()
	{
		// The upgrade check runs first, so Player.Init then works from the updated profile.
		ProfileManager.Instance.CheckForUpdate();
		Player.Instance.Init();
	}

	[Debug("Disable Saving", "Description goes here")]
	[DebugCategory(k_category)]
	public static bool DisableSaving { get; set; }

	[Debug( "Disable Profile Upgrader Run Clearing", "Stops the Profile Upgrader from clearing a run in progress, regardless of the status of the profile" )]
	[DebugCategory(k_category)]
	public static bool DisableClearRun { get; set; }

	[Debug("Reset Profile", "Description goes here")]
	[DebugCategory(k_category)]
	private static void ResetProfile()
	{
		// Both singletons must exist, which is only the case during play.
		bool pass = (ProfileManager.Instance != null && Player.Instance != null);
		if (pass)
		{
			ProfileManager.Instance.Reset();
			// The profile is reset first and then saved, so the reset state is what gets written.
			ProfileManager.Instance.SaveAsync(true);
		}
		else
		{
			Debug.LogError("Failed to reset profile. Must be in play mode.");
		}
	}
    [Debug("Enable History", "Enables Save History - HIGHLY EXPERIMENTAL")]
    [DebugCategory(k_category)]
    public static bool EnableHistory
    {
		get { return m_history; }
		set { m_history = value; }
    }


}
