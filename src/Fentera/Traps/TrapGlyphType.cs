namespace Fentera.Traps
{
	/// <summary>
	/// The glyph a trap shows; TrapGlyphSelector activates the TrapGlyph children of this type only.
	/// </summary>
	public enum TrapGlyphType
	{
		/// <summary>
		/// None is the zero value, so unset fields default to it.
		/// </summary>
		None,
		Fire,
		Ice,
		Poison,
	}
}
