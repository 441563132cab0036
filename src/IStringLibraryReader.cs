/// <summary>
/// Reads one text of a string library by its key.
/// </summary>
public interface IStringLibraryReader
{
    string Key { get; }
    /// <summary>
    /// Check this before GetValue, because a reader may have no key set.
    /// </summary>
    bool HasKey { get; }

    string GetValue(StringLibrary a_stringLibrary);

    // Points the reader at a key of the library (the library adds keys this way for their owners)
    void SetKey(string a_key, StringLibrary a_stringLibrary);
}
