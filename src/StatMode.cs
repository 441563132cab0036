// How a stat takes a change: Direct applies it at once, Queue holds it until ApplyQueue.
// Default is Direct.
public enum StatMode
{
	Direct,
	Queue,
	/// <summary>
	/// Default is an alias with the same value as Direct, not a third mode.
	/// </summary>
	Default = Direct,
}
