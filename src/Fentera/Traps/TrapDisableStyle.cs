namespace Fentera.Traps
{
	/// <summary>
	/// How a trap stops when disabled: at once, or by finishing its cycle (fading out or speeding up).
	/// </summary>
	public enum TrapDisableStyle
	{
		/// <summary>
		/// Immediate ends the cycle inside Disable; the others let it run out.
		/// </summary>
		Immediate,
		FadeToEndOfCycle,
		AccelerateToEndOfCycle,
	}
}
