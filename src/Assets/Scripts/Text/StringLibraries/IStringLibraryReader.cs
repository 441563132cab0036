/// <summary>
/// Reads one text of a string library by its key.
/// </summary>
public interface IStringLibraryReader
{
    string Key { get; }
    bool HasKey { get; }

    string GetValue(StringLibrary a_stringLibrary);
}
