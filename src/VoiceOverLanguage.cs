// The languages the voice over is recorded in
public enum VoiceOverLanguage
{
	/// <summary>
	/// English is 0, the default value, so an unset field means English.
	/// </summary>
	English,
	ChineseSimplified
}
