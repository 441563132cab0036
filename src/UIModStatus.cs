// The state a mod is shown in on the mods menu (NONE and LOADED as the mod config names them)
public enum UIModStatus
{
	None,
	/// <summary>
	/// Same value as None, so either name compares equal.
	/// </summary>
	NONE = None,
	Loading,
	Warning,
	LOADED
}
