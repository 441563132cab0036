namespace Fentera.Decals
{
	// Whether decals (blood, scorch marks) are placed; switched by the general quality settings
	public static class DecalManager
	{
		/// <summary>
		/// Starts true, so decals are placed until a setting turns them off.
		/// </summary>
		public static bool EnableDecals { get; set; } = true;
	}
}
