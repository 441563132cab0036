// The debug menu's page of card cheats. It keeps no state between runs here, so the game's reset has nothing
// to clear.
public static class DebugMenu_Cards
{
	/// <summary>
	/// If this page ever gains static state, clear it here.
	/// </summary>
	public static void StaticReset()
	{
	}
}
