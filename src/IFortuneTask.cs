// The task of a fortune that says what the fortune does: what it changes, its title for a gain or a pain,
// and the description of the change with its parameters.
public interface IFortuneTask
{
	IStringLibraryReader GetTypeDescription();

	IStringLibraryReader GetTitle(FortuneCard.FortuneType a_type, FortuneStringLibrary a_stringLibrary);

	IStringLibraryReader GetDescription();

	/// <summary>
	/// The values formatted into the GetDescription text, read against the given library.
	/// </summary>
	object[] GetDescriptionParams(StringLibrary a_stringLibrary);
}
