/*
 * Serializable pair of a key and a display name; the name-only constructor generates a new GUID
 * string as the key, so each such entry gets a distinct key.
 */
using System;

[Serializable]
public class StringLibraryEntry
{
    public StringLibraryEntry(string a_name)
	{
		this.Init(a_name, Guid.NewGuid().ToString());
	}

	public StringLibraryEntry(string a_name, string a_key)
	{
		this.Init(a_name, a_key);
	}

	private void Init(string a_name, string a_key)
	{
		this.Key = a_key;
		this.Name = a_name;
	}

	public string Key;
	public string Name;
}
