namespace Fentera.GC
{
	/// <summary>
	/// Collects the garbage at the points where the game can afford the pause (after loading, in the wormhole).
	/// </summary>
	public static class GarbageCollectionManager
	{
		public static void InvokeGarbageCollector()
		{
			// Full blocking collection, so call it only where a pause goes unnoticed.
			System.GC.Collect();
		}
	}
}
