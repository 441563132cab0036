/*
 * Debug menu values for character customisation. They include flags that skip or force the
 * customisation step, flags that force companions into its scene, integer picks for the player's
 * look and the scene, and two actions that write or clear the profile's origin data. Most values
 * are plain auto-properties. The hair colour, warpaint and warpaint colour setters store the value
 * and then call TriggerUpdate, on PlayerHairColour for the first and on PlayerHairOcclusion for
 * the other two. Both origin actions need ProfileManager.Instance and its Profile to be present.
 */
using Fentera;

public static class DebugMenu_Customisation
{
	const string k_category = "Customisation";

	#region Flags
	[Debug("Skip Customisation", "Skip all CustomisationTasks")]
	[DebugCategory("Customisation")]
	static public bool SkipCustomisation { get; set; }

	[Debug("Force Customisation", "Display Customisation (even if you've chosen a character)")]
	[DebugCategory("Customisation")]
	static public bool DisplayCustomisation { get; set; }

	[Debug("Show Malaclypse", "Force Malaclypse to appear in the customisation scene")]
	[DebugCategory("Customisation")]
	static public bool ForceMalaclypse { get; set; }

	[Debug("Show Colbjorn", "Force Colbjorn to appear in the customisation scene")]
	[DebugCategory("Customisation")]
	static public bool ForceColbjorn { get; set; }

	[Debug("Show Ariadne", "Force Ariadne to appear in the customisation scene")]
	[DebugCategory("Customisation")]
	static public bool ForceAriadne { get; set; }

	[Debug("Show Estrella", "Force Estrella to appear in the customisation scene")]
	[DebugCategory("Customisation")]
	static public bool ForceEstrella { get; set; }

	[Debug("Show Oswin", "Force Oswin to appear in the customisation scene (will remove all other companions)")]
	[DebugCategory("Customisation")]
	static public bool ForceOswin { get; set; }

	[Debug("Show Dealer", "Force Dealer to appear in the customisation scene (will remove all other companions)")]
	[DebugCategory("Customisation")]
	static public bool ForceDealer { get; set; }

	[Debug("Show Hubie", "Force Hubie to appear in the customisation scene (will remove all other companions)")]
	[DebugCategory("Customisation")]
	static public bool ForceHubie { get; set; }

	[Debug("Show All", "Force all companions to appear, lucky you. So many friends.")]
	[DebugCategory("Customisation")]
	static public bool ForceAll { get; set; }
	#endregion

	#region Player Properties

	[Debug("Player Gender", "-1 = Profile, 0 = Random, 1 = Female, 2 = Male")]
	[DebugCategory("Customisation")]
	[DebugRange(0, 2, 1)]
	static public int PlayerGender { get; set; }

	[Debug("Player Ethnicity", "-1 = Profile, 0 = Random, 1 = Caucasian, 2 = Hispanic, 3 = Asian, 4 = African")]
	[DebugCategory("Customisation")]
	[DebugRange(0, 4, 1)]
	static public int PlayerEthnicity { get; set; }

	[Debug("Player Style", "-1 = Profile, 0 = Random")]
	[DebugCategory("Customisation")]
	[DebugRange(0, 99, 1)]
	static public int PlayerStyle { get; set; }

	/// <summary>
	/// Backing field for PlayerHairCol. It is written only through that setter, so every change
	/// runs TriggerUpdate.
	/// </summary>
	static int mPlayerHairColour;

	[Debug("Player Hair Colour", "-1 = Profile, 0 = Random")]
	[DebugCategory("Customisation")]
	[DebugRange(0, 20, 1)]
	static public int PlayerHairCol
	{
		// The value is stored before TriggerUpdate, so anything that reads PlayerHairCol during
		// the update sees the new value.
		set { mPlayerHairColour = value; PlayerHairColour.TriggerUpdate(); }
		get { return mPlayerHairColour; }
	}

	/// <summary>
	/// Backing field for Warpaint. Its description gives -2 as the no-warpaint value.
	/// </summary>
	static int mWarpaint;

	[Debug("Player Warpaint", "-2 = No Warpaint, 0+ = Value")]
	[DebugCategory("Customisation")]
	[DebugRange(0, 99, 1)]
	static public int Warpaint
	{
		// Warpaint triggers PlayerHairOcclusion rather than PlayerHairColour.
		set { mWarpaint = value; PlayerHairOcclusion.TriggerUpdate(); }
		get { return mWarpaint; }
	}

	static int mWarpaintColour;

	[Debug("Player Warpaint Colour", "-1 = Profile, 0+ = Value")]
	[DebugCategory("Customisation")]
	[DebugRange(0, 99, 1)]
	static public int WarpaintColour
	{
		// Shares the PlayerHairOcclusion update with Warpaint, so changing either value refreshes
		// the same thing.
		set { mWarpaintColour = value; PlayerHairOcclusion.TriggerUpdate(); }
		get { return mWarpaintColour; }
	}

	[Debug("Player Sigil", "-1 = Profile, 0 = Random")]
	[DebugCategory("Customisation")]
	[DebugRange(0, 0, 1)]
	static public int PlayerSigil { get; set; }

	[Debug("Player Clothing Colour", "-1 = Profile, 0 = Random, 1-4 = Colour")]
	[DebugCategory("Customisation")]
	[DebugRange(0, 4, 1)]
	static public int PlayerColour { get; set; }
	#endregion

	#region Scene

	[Debug("Customisation Scene", "0 = Random, 1 = Forest, 2 = Tavern, 3 = Snow, 4 = City, 5 = Wasteland")]
	[DebugCategory("Customisation")]
	[DebugRange(0, 5, 1)]
	static public int Scene { get; set; }
	#endregion

	#region Quick Function Calls

	/// <summary>
	/// Writes the origin only when the profile has no ethnicity yet, so a second call does nothing
	/// and does not save.
	/// </summary>
	[Debug("Write Origin Data", "Writes the initial origin data for the current profile so the player appears without a hood")]
	[DebugCategory("Customisation")]
	static void SetOrigin()
	{
		if (ProfileManager.Instance != null && ProfileManager.Instance.Profile != null)
		{
			var customisationData = ProfileManager.Instance.Profile.CustomisationData;
			if (customisationData.EthnicitySet == false)
			{
				// Passes the Origin type, true and 0 along with refs to Ethnicity and
				// EthnicitySet, so the helper can write both fields of customisationData.
				CustomisationHelper.SetCustomisationOption(CustomisationCard.CustomisationType.Origin, true, 0, ref customisationData.Ethnicity, ref customisationData.EthnicitySet);

				// ClearEthnicity runs before Init, so Init starts from the player's customisation
				// without the old ethnicity.
				Player.Instance.Customisation.ClearEthnicity();
				Player.Instance.Customisation.Init();

				// Reached only after a change, so calls that change nothing do not save.
				ProfileManager.Instance.SaveAsync(true);
			}
		}
	}

	/// <summary>
	/// Resets only the EthnicitySet flag. The Ethnicity value stays as it is, and unlike SetOrigin
	/// the live player is not re-initialised.
	/// </summary>
	[Debug("Clear Origin Data", "Clears the origin data for the current profile")]
	[DebugCategory("Customisation")]
	static void ClearOrigin()
	{
		if (ProfileManager.Instance != null && ProfileManager.Instance.Profile != null)
		{
			var customisationData = ProfileManager.Instance.Profile.CustomisationData;
			if (customisationData.EthnicitySet == true)
			{
				customisationData.EthnicitySet = false;

				// Saves only when the flag was actually cleared.
				ProfileManager.Instance.SaveAsync(true);
			}
		}
	}

	#endregion
}
