/*
 * Sets or appends localized text on a UILabel through its UILocalize component. The shorter
 * SetLabelText overloads pass null for the string library or colour scheme key and forward to the
 * full overload. Both full paths fall back to UIManager.StringLibrary when no library is given. A
 * null reader is passed to UILocalize when the reader has no key or the library has no entry for
 * that key.
 */
using UnityEngine;

public static class UIUtils
{
	//------------------------------------------------------------------------
	public static void SetLabelText(UILabel a_label, IStringLibraryReader a_reader, params object[] a_parameters)
	{
		// Both the library and the colour scheme key are passed as null, so the library falls back
		// to UIManager.StringLibrary.
		SetLabelText(a_label, a_reader, null, null, a_parameters);
	}

	//------------------------------------------------------------------------
	public static void SetLabelText(UILabel a_label, IStringLibraryReader a_reader, string a_colourSchemeKey, params object[] a_parameters)
	{
		SetLabelText(a_label, a_reader, null, a_colourSchemeKey, a_parameters);
	}

	//------------------------------------------------------------------------
	public static void SetLabelText(UILabel a_label, IStringLibraryReader a_reader, StringLibrary a_stringLibrary, params object[] a_parameters)
	{
		SetLabelText(a_label, a_reader, a_stringLibrary, null, a_parameters);
	}

	//------------------------------------------------------------------------
	public static void SetLabelText(UILabel a_label, IStringLibraryReader a_reader, StringLibrary a_stringLibrary, string a_colourSchemeKey, params object[] a_parameters)
	{
		UILocalize component = a_label.GetComponent<UILocalize>();
		if (component == null)
		{
			// This path writes the raw key into the label and reads a_reader.Key, so it needs a
			// non-null reader.
			Debug.LogError("Missing UILocalize component " + a_label.name, a_label);
			a_label.text = a_reader.Key;
			return;
		}

		// Get String Library
		StringLibrary stringLibrary = a_stringLibrary;
		if (stringLibrary == null)
			stringLibrary = UIManager.StringLibrary;

		// Check reader has key
		if (a_reader == null || a_reader.HasKey == false)
		{
			component.Set(null, stringLibrary);
			return;
		}

		// Check entry contains this key
		StringLibraryEntryInfo entry = StringLibrary.GetEntryInfoByKey(a_reader.Key, stringLibrary);
		if (entry == null)
		{
			component.Set(null, stringLibrary);
			return;
		}

		// All Clear
		component.Set(a_reader, stringLibrary, a_colourSchemeKey, a_parameters);
	}

	/// <summary>
	/// Follows the full SetLabelText step for step but calls UILocalize.Append instead of Set.
	/// </summary>
	public static void AppendText(UILabel a_label, IStringLibraryReader a_reader, StringLibrary a_stringLibrary, string a_colourSchemeKey = null, params object[] a_parameters)
	{
		UILocalize component = a_label.GetComponent<UILocalize>();

		if( component == null )
		{
			Debug.LogError("Missing UILocalize component " + a_label.name, a_label);
			a_label.text = a_reader.Key;
			return;
		}

		// Same fallback to UIManager.StringLibrary as SetLabelText.
		StringLibrary stringLibrary = a_stringLibrary != null ? a_stringLibrary : UIManager.StringLibrary;

		if( a_reader == null || a_reader.HasKey == false )
		{
			component.Append(null, stringLibrary);
			return;
		}

		StringLibraryEntryInfo entry = StringLibrary.GetEntryInfoByKey(a_reader.Key, stringLibrary);
		if( entry == null )
		{
			component.Append(null, stringLibrary);
			return;
		}

		component.Append(a_reader, stringLibrary, a_colourSchemeKey, a_parameters);
	}
}
