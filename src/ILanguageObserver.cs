/// <summary>
/// Told by the language manager when the language changes.
/// </summary>
public interface ILanguageObserver
{
	/// <summary>
	/// a_language is the language now in use; refresh any shown text here.
	/// </summary>
	void OnLanguageChanged(string a_language);
}
