/// <summary>
/// Groups an entry with the StringLibrary passed alongside it and a string given as en, all set by
/// the constructor.
/// </summary>
public class StringLibraryEntryInfo
{
	public StringLibraryEntryInfo( StringLibraryEntry a_entry, StringLibrary a_lib, string a_en )
	{
		Entry = a_entry;
		StringLibrary = a_lib;
		en = a_en;
	}

	public StringLibraryEntry Entry;
	public StringLibrary StringLibrary;
	public string en;
}
