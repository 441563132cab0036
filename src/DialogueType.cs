/// <summary>
/// Option indices of the Dialogue layouts
/// </summary>
public static class DialogueType
{
	public static class OptionsThree
	{
		/// <summary>
		/// Zero-based, so each constant can index the options list directly.
		/// </summary>
		public const int FirstOption = 0;
		public const int SecondOption = 1;
		public const int ThirdOption = 2;
	}
}
