using System;
using System.Collections.Generic;

/// <summary>
/// The values of a string library's entries in one language, by entry index.
/// </summary>
[Serializable]
public class Locale
{
    // The ids of the game's text languages, in the order of TextLanguage
    public static readonly string[] LocaleIds = Array.ConvertAll((TextLanguage[])Enum.GetValues(typeof(TextLanguage)), LanguageManager.TextLanguageToCode);

    [UnityEngine.SerializeField]
    private string m_id;
    [UnityEngine.SerializeField]
    private List<string> m_values;

    // Given no values (a library's new locales, made by its Reset), it keeps an empty list
    public Locale(string a_id, List<string> a_values)
    {
        m_id = a_id;
        m_values = a_values ?? new List<string>();
    }

    // The language code of the locale ("en", "fr", ...)
    public string Id { get { return m_id; } }
    /// <summary>
    /// Same field as Id.
    /// </summary>
    public string LanguageCode { get { return m_id; } }

    /// <summary>
    /// Returns the stored list itself, so edits by callers change this locale's values.
    /// </summary>
    public List<string> Values { get { return m_values; } }

    public override string ToString()
    {
        return m_id;
    }
}
