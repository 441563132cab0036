/*
 * Stores localised strings for a set of entries, where entry i in Entries lines up with Values[i]
 * in every Locale, and answers lookups by key, falling back depth-first through nested libraries.
 * Awake builds a key-to-value dictionary whose values read GetValue at a fixed entry index, so
 * every add or remove must call Refresh because those indices shift. Lookups for the current
 * language go through that dictionary and mark untranslated text with the default-language value
 * in question marks. Lookups for a named other language read that locale's list directly. Nested
 * libraries come from a runtime list and from IStringLibraryProxy components on the same
 * GameObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public abstract class StringLibrary : MonoBehaviour
{
    public string Name           { get { return m_name; } set { m_name = value; } }
    [SerializeField]
    private string m_name;
    
    public List<StringLibraryEntry> Entries { get { return m_entries; } }
    [SerializeField]
    private List<StringLibraryEntry> m_entries = new List<StringLibraryEntry>();
    
    public List<Locale> Locales { get { return m_locales; } }
    [SerializeField]
    private List<Locale> m_locales;

    /// <summary>
    /// Null when no locale's LanguageCode matches LanguageManager.DefaultLanguage.
    /// </summary>
    public Locale DefaultLocale { get { return GetLocale(LanguageManager.DefaultLanguage); } }

    /// <summary>
    /// Yields the libraries added at runtime first, then each proxy's libraries in the order
    /// GetComponents returns the proxies; the sequence is rebuilt on every enumeration, so proxies
    /// added later are picked up.
    /// </summary>
    public virtual IEnumerable<StringLibrary> NestedLibraries
    {
        get
        {
            if (m_nestedLibraries != null)
            {
                foreach (StringLibrary lib in m_nestedLibraries)
                {
                    yield return lib;
                }
            }

            IStringLibraryProxy[] proxies = GetComponents<IStringLibraryProxy>();
            foreach (var proxy in proxies)
            {
                foreach (StringLibrary lib in proxy.ProxyStringLibraries)
                {
                    yield return lib;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilt from scratch by Refresh; each key maps to a wrapper around a delegate that reads the
    /// entry at a fixed index.
    /// </summary>
    protected Dictionary<string, VariableRef<string>> m_dictionary;
    /// <summary>
    /// Not marked SerializeField, so it holds only libraries added at runtime through
    /// AddNestedLibrary.
    /// </summary>
    List<StringLibrary> m_nestedLibraries = new List<StringLibrary>();
    
    /// <summary>
    /// Scans this library's entries first and pairs a match with the default locale's value at the
    /// same index, so a default locale must exist. Only then does it recurse into each nested
    /// library in turn, returning the first hit, or null if none has the key.
    /// </summary>
    public static StringLibraryEntryInfo GetEntryInfoByKey(string a_key, StringLibrary a_lib)
    {
        for (int i = 0; i < a_lib.Entries.Count; ++i)
        {
            StringLibraryEntry entry = a_lib.Entries[i];
            if (entry.Key == a_key) { return new StringLibraryEntryInfo(entry, a_lib, a_lib.DefaultLocale.Values[i]); }
        }
        foreach (var lib in a_lib.NestedLibraries)
        {
            StringLibraryEntryInfo info = GetEntryInfoByKey(a_key, lib);
            if (info != null) return info;
        }
        return null;
    }

    /// <summary>
    /// Same search as GetEntryInfoByKey but matching on the entry's Name, so when names repeat the
    /// first library in depth-first order wins.
    /// </summary>
    public static StringLibraryEntryInfo GetEntryInfoByName(string a_name, StringLibrary a_lib)
    {
        for (int i = 0; i < a_lib.Entries.Count; ++i)
        {
            StringLibraryEntry entry = a_lib.Entries[i];
            if (entry.Name == a_name) { return new StringLibraryEntryInfo(entry, a_lib, a_lib.DefaultLocale.Values[i]); }
        }
        foreach (var lib in a_lib.NestedLibraries)
        {
            StringLibraryEntryInfo info = GetEntryInfoByName(a_name, lib);
            if (info != null) return info;
        }
        return null;
    }

    /// <summary>
    /// Returns a new GUID string, prefixed with "!0" when the library's GameObject has a Card
    /// component or "!1" when it has an Encounter component. Card is checked first, so a GameObject
    /// with both gets "!0", and a library on a GameObject with neither gets the bare GUID.
    /// </summary>
    public static string GenerateStringLibraryID(StringLibrary a_stringLibrary)
    {
        string id = Guid.NewGuid().ToString();
        {   // prefix library id
            string prefix = string.Empty;
            var component = a_stringLibrary as Component;
            if (component != null)
            {
                if (component.GetComponent<global::Card>() != null) prefix = "0";
                else if (component.GetComponent<global::Encounter>() != null) prefix = "1";
            }
            if (!string.IsNullOrEmpty(prefix)) prefix = "!" + prefix;
            return string.Format("{0}{1}", prefix, id);
        }
    }

    /// <summary>
    /// Unity calls this when the component is added or reset in the editor; it creates one Locale
    /// per id in Locale.LocaleIds and discards any existing locales and their values.
    /// </summary>
    private void Reset()
    {
        m_locales = new List<Locale>(Locale.LocaleIds.Length);
        foreach (string languageCode in Locale.LocaleIds) { m_locales.Add(new Locale(languageCode, null)); }
    }

    /// <summary>
    /// Reset only runs here when no locale list was deserialized; Refresh then builds the lookup
    /// dictionary before any Localise call.
    /// </summary>
    public virtual void Awake()
    {
        if (m_locales == null) Reset();
        Refresh();
    }

    protected virtual void OnDestroy() { }

    /// <summary>
    /// Returns localised string in currently selected language
    /// </summary>
    public string Localise(string a_key)
    {
        // A null result means the key is empty, or unknown here and in all nested libraries.
        // Wrapping it, so that "title" becomes "**title**", shows the gap in the UI instead of
        // blank text.
        string s = LocaliseInternal(a_key);
        if (s == null)
            return "**" + a_key + "**";
        return s;
    }

    /// <summary>
    /// Returns the localised string in a specific locale
    /// </summary>
    public string Localise(string a_key, string a_locale)
    {
        // Falls back to the same "**key**" marker as the current-language overload.
        string s = LocaliseInternal(a_key, a_locale);
        if (s == null)
            return "**" + a_key + "**";
        return s;
    }

    private string LocaliseInternal(string a_key)
    {
        // Lazily builds the dictionary in case this runs before Awake.
        if (m_dictionary == null) Refresh();
        if (string.IsNullOrEmpty(a_key))
        {
            Debug.LogError("Trying to localise a null or empty key in the string library " + Name);
            return null;
        }

        VariableRef<string> value = null;
        // A hit returns even an empty string, which stops the nested search; the text comes from
        // the entry's wrapper built in Refresh around GetValue.
        if (m_dictionary.TryGetValue(a_key, out value))
        {
            return value.Get();
        }

        // Nested libraries are tried in NestedLibraries order, and each one recurses into its own
        // nested set.
        foreach (var lib in NestedLibraries)
        {
            string s = lib.LocaliseInternal(a_key);
            if (s != null) return s;
        }

        return null;
    }

    private string LocaliseInternal(string a_key, string a_locale)
    {
        if (string.IsNullOrEmpty(a_key))
        {
            Debug.LogError("Trying to localise a null key in the string library " + Name + " for locale " + a_locale);
            return null;
        }

        // The current language is routed through the dictionary so it gets the same
        // default-language fallback; other languages below get the raw stored value with no
        // fallback or "?" marking.
        if (LanguageManager.Instance && a_locale == LanguageManager.Instance.CurrentLanguage) return LocaliseInternal(a_key);

        // The entry is matched by key against this library's own list, and the locale's value at
        // that index is returned even if it is empty; only a missing locale or a missing key moves
        // on to the nested libraries.
        Locale locale = m_locales.FirstOrDefault(l => l.LanguageCode == a_locale);
        if (locale != null)
        {
            int entryIndex = m_entries.FindIndex(e => e.Key == a_key);
            if (entryIndex != -1) return locale.Values[entryIndex];
        }

        foreach (var lib in NestedLibraries)
        {
            string s = lib.LocaliseInternal(a_key, a_locale);
            if (s != null) return s;
        }

        return null;
    }

    /// <summary>
    /// Add string library entry and automatically updates connected IStringLibraryReaders
    /// </summary>
    /// <param name="a_owner">IStringLibraryReader that is to be associated with this key</param>
    public StringLibraryEntry AddKey(string a_name, IStringLibraryReader a_owner = null)
    {
        return AddKey(a_name, a_owner, string.Empty);
    }
    
    /// <summary>
    /// Add string library entry and automatically updates connected IStringLibraryReaders
    /// </summary>
    /// <param name="a_owner">IStringLibraryReader that is to be associated with this key</param>
    /// <param name="a_defaultValue">The default value for the new entry (other languages would be empty)</param>
    public StringLibraryEntry AddKey(string a_name, IStringLibraryReader a_owner, string a_defaultValue)
    {
        // Appending to Entries and adding one value to every locale keeps the lists index-aligned.
        StringLibraryEntry entry = new StringLibraryEntry(a_name);
        m_entries.Add(entry);

        // add empty value for new locales
        Locale defaultLocale = DefaultLocale;
        // Compares by reference against DefaultLocale; if no default locale exists, every locale
        // receives an empty string.
        foreach (Locale locale in m_locales) { locale.Values.Add(locale != defaultLocale ? string.Empty : a_defaultValue); }

        if (a_owner != null)
        {
            // The owner receives entry.Key, as set by the StringLibraryEntry constructor, not
            // a_name.
            a_owner.SetKey(entry.Key, this);
        }

        // Without this the new key would be missing from the dictionary, and Localise would return
        // the "**key**" marker.
        Refresh();

        return entry;
    }

    public StringLibraryEntry AddKey(IStringLibraryReader a_owner)
    {
        return AddKey(a_owner.Key, a_owner);
    }

    /// <summary>
    /// Remove string library entry
    /// </summary>
    public void RemoveKey(string a_key, bool a_silent = false)
    {
        // The lookup also searches nested libraries, but IndexOf against this library's own
        // entries gives -1 for a nested entry, so only local entries are removed.
        StringLibraryEntryInfo info = StringLibrary.GetEntryInfoByKey(a_key, this);
        if (info != null)
        {
            int index = m_entries.IndexOf(info.Entry);
            bool shouldRemove = index != -1;
            if (shouldRemove)
            {
                m_entries.RemoveAt(index);
                // Removing the same index from every locale keeps the values aligned with the
                // entries.
                foreach (var locale in m_locales) { locale.Values.RemoveAt(index); }

                // Every later entry's index drops by one, so the dictionary delegates must be
                // rebuilt; stale ones would read the neighbouring value or run past the end of the
                // list.
                this.Refresh();
            }
        }
    }

    /// <summary>
    /// Removes the string library entry of a reader
    /// </summary>
    public void RemoveKey(IStringLibraryReader a_reader, bool a_silent = false)
    {
        if (a_reader == null || !a_reader.HasKey)
            return;

        StringLibraryEntry entry = m_entries.FirstOrDefault(e => e.Key == a_reader.Key);
        if (entry != null)
        {
            RemoveKey(entry.Key, a_silent);
        }
    }

    public bool HasKey(string a_key)
    {
        return m_entries.Any(e => e.Key == a_key);
    }

    /// <summary>
    /// Checks only one level: each nested library's own entries, not libraries nested inside them.
    /// </summary>
    public bool HasNestedKey(string a_key)
    {
        if (HasKey(a_key)) return true;
        foreach (StringLibrary nestedLib in NestedLibraries)
        {
            if (nestedLib.HasKey(a_key)) return true;
        }
        return false;
    }

    public void Rename(string a_key, string a_newName)
    {
        // Also finds entries in nested libraries; only Name changes, so the key-based dictionary
        // needs no Refresh.
        StringLibraryEntryInfo info = StringLibrary.GetEntryInfoByKey(a_key, this);
        if (info == null)
        {
            return;
        }

        info.Entry.Name = a_newName;
    }

    public void Refresh()
    {
        m_dictionary = new Dictionary<string, VariableRef<string>>();
        for (int i = 0; i < m_entries.Count; i++)
        {
            // A for-loop variable is shared by all iterations in C#, so without this copy every
            // delegate would read i after the loop ends. With 3 entries, each would call
            // GetValue(3) and index past the end.
            int index = i;
            Func<string> variable = delegate()
            {
                return GetValue(index);
            };
            // Dictionary.Add throws on a repeated key, so duplicate keys make Refresh fail.
            m_dictionary.Add(m_entries[i].Key, new VariableRef<string>(variable));
        }
    }

    private string GetValue(int a_index)
    {
        // Uses the default language when no LanguageManager instance exists.
        string language = LanguageManager.DefaultLanguage;
        if (LanguageManager.Instance != null) { language = LanguageManager.Instance.CurrentLanguage; }
        string value = string.Empty;
        Locale locale = GetLocale(language);
        if (locale != null) { value = locale.Values[a_index]; }
        // backup for untranslated text
        if (string.IsNullOrEmpty(value) && language != LanguageManager.DefaultLanguage)
        {
            // Reached when the current-language value is empty or its locale is missing, so the
            // default-language value is used inside question marks: "Sword" becomes "?Sword?". An
            // empty default value stays empty.
            Locale defaultLocale = GetLocale(LanguageManager.DefaultLanguage);
            value = defaultLocale.Values[a_index];
            if (!string.IsNullOrEmpty(value)) value = "?" + value + "?";
        }
        return value;
    }

    /// <summary>
    /// Linear search returning the first locale with a matching code, or null.
    /// </summary>
    private Locale GetLocale(string a_languageCode)
    {
        for (int i = 0; i < Locales.Count; ++i)
        {
            Locale locale = Locales[i];
            if (locale.LanguageCode == a_languageCode) return locale;
        }
        return null;
    }

    private bool Validate()
    {
        bool valid = true;

        // Groups entries by the entry objects' own equality and reports any group with more than
        // one member.
        var keyGroups = m_entries.GroupBy(k => k);
        foreach (var group in keyGroups)
        {
            if (group.Count() > 1)
            {
                Debug.LogError("String Library " + this + " contains duplicate key " + group.Key, this);
                valid = false;
            }
        }

        for (int i = 0; i < Locales.Count; ++i)
        {
            Locale locale = Locales[i];
            // Each locale must hold exactly one value per entry, since values are matched to
            // entries by index.
            if (locale.Values.Count != m_entries.Count)
            {
                Debug.LogError("Number of Keys and Values do not match in Locales[" + i + "](" + locale.LanguageCode + ":" + locale + ")", this);
                valid = false;
            }
        }

        return valid;
    }

    /// <summary>
    /// Libraries added here are kept only in memory and are searched before proxy libraries.
    /// </summary>
    public void AddNestedLibrary(StringLibrary a_stringLibrary)
    {
        m_nestedLibraries.Add(a_stringLibrary);
    }

    public void RemoveNestedLibtrary(StringLibrary a_stringLibrary)
    {
        m_nestedLibraries.Remove(a_stringLibrary);
    }
}
