/*
 * Holds the cheat switches listed in the debug menu. Each is a static auto-property that is false
 * until toggled, and all are filed under one category. The Debug attribute gives each switch its
 * menu label and description. Because the properties are static, a switch keeps its value for the
 * whole session, across scene loads. Nothing here resets them.
 */
using Fentera;

// The debug menu's cheats: switches the game reads where a cheat bends its rules. All off until set in the menu.
public static class DebugMenu_Cheats
{
	/// <summary>
	/// Every switch below carries this same category string, so all of them are grouped together in
	/// the menu.
	/// </summary>
	private const string k_category = "Cheats";

	/// <summary>
	/// The first string is the switch's menu label and the second is its description. Every switch
	/// below uses the same pattern.
	/// </summary>
	[Debug("All Trials", "Offers every trial when an adventure is chosen")][DebugCategory(k_category)]
	public static bool AllTrials { get; set; }

	[Debug("Trials Win All", "Every trial is won")][DebugCategory(k_category)]
	public static bool TrialsWinAll { get; set; }

	/// <summary>
	/// This switch and TrialsWinAll are independent, and nothing here stops both from being on at
	/// once.
	/// </summary>
	[Debug("Trials Fail All", "Every trial is failed")][DebugCategory(k_category)]
	public static bool TrialsFailAll { get; set; }

	[Debug("Dice Cheat", "Dice rolls land as the player needs")][DebugCategory(k_category)]
	public static bool DiceCheat { get; set; }

	[Debug("Skip Spices", "Spices are skipped")][DebugCategory(k_category)]
	public static bool SkipSpices { get; set; }

	[Debug("Ignore Fame", "Equipment ignores its fame requirement")][DebugCategory(k_category)]
	public static bool IgnoreFame { get; set; }

	[Debug("Ignore Unseen", "Cards are shown as seen")][DebugCategory(k_category)]
	public static bool IgnoreUnseen { get; set; }

	[Debug("Free Roam", "The token moves to any map slot")][DebugCategory(k_category)]
	public static bool FreeRoam { get; set; }

	[Debug("Run Completed Encounters", "Completed encounters on the map run again")][DebugCategory(k_category)]
	public static bool RunCompletedEncounters { get; set; }

	[Debug("Encounter Exit Option", "Encounters offer a way out")][DebugCategory(k_category)]
	public static bool EncounterExitOption { get; set; }

	[Debug("Quick Adventure", "Adventures end after their next level")][DebugCategory(k_category)]
	public static bool QuickAdventure { get; set; }

	[Debug("Loop Shards", "Shards loop")][DebugCategory(k_category)]
	public static bool LoopShards { get; set; }

	[Debug("Infinite Combat Intro", "The combat intro loops")][DebugCategory(k_category)]
	public static bool InfiniteCombatIntro { get; set; }

	[Debug("Force Challenge Introductions", "Challenges always play their introduction")][DebugCategory(k_category)]
	public static bool ForceChallengeIntroductions { get; set; }

	[Debug("Force Challenge Splash", "Challenges always show their splash")][DebugCategory(k_category)]
	public static bool ForceChallengeSplash { get; set; }

	[Debug("Disable Point Uploading", "Scores are not uploaded to the leaderboards")][DebugCategory(k_category)]
	public static bool DisablePointUploading { get; set; }

	/// <summary>
	/// This is the last switch. Like the others, it is never saved here and only changes when set.
	/// </summary>
	[Debug("Editor Debug", "The card table's editor debugging")][DebugCategory(k_category)]
	public static bool EditorDebug { get; set; }
}
