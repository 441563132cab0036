/*
 * Builds a UILabel's text from an ordered list of string-library lookups, each optionally wrapped
 * in colour tags and joined with newlines. Entries come from the serialized VariableString in
 * Awake or from Set and Append, where Set empties the list first and Append adds one entry and
 * rebuilds the text at once. The component registers with LanguageManager in Awake and removes
 * itself in OnDestroy, and OnLanguageChanged rebuilds the text. With localizeOnStart set, the text
 * is rebuilt in Start and on each later OnEnable, but not on the first OnEnable, which runs before
 * Start sets mStarted.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Attaching this script to objects will localize the UILabel it's attached to as long as the key exists in the Localization.
/// </summary>

[RequireComponent(typeof(UILabel))]
[AddComponentMenu("NGUI/UI/Localize")]
public class UILocalize : MonoBehaviour, ILanguageObserver
{
    #region MEMBERS

    [SerializeField]
    private bool m_stripNewLines = false;
    public bool localizeOnStart = false;
    private bool mStarted = false;
    [SerializeField]
    private VariableString m_variableString = new VariableString();
    private List<LocalizeData> m_localizeData = new List<LocalizeData> ();

    public VariableString VariableString
    {
        get { return m_variableString; }
    }

    public bool StripNewLines
    {
        get { return m_stripNewLines; }
        set { m_stripNewLines = value; }
    }

    #endregion
    
    private class LocalizeData
    {
        public IStringLibraryReader Reader;
        public StringLibrary Library;
        public string ColourSchemeKey;
        public object[] Params;

        public LocalizeData (IStringLibraryReader a_reader, StringLibrary a_lib, string a_colourSchemeKey, object[] a_params)
        {
            Reader = a_reader;
            Library = a_lib;
            ColourSchemeKey = a_colourSchemeKey;
            Params = a_params;
        }
    }
    
    #region MONOBEHAVIOUR METHODS
    
    void Awake()
    {
        LanguageManager.Add (this);

        if( this.VariableString != null && this.VariableString.HasKey )
        {
            // A null library makes Localize read UIManager.StringLibrary each time the text is
            // built, rather than fixing a library here.
            m_localizeData.Add (new LocalizeData (this.VariableString, null, null, null));
        }
    }
    
    void OnEnable()
    {
        if (mStarted && localizeOnStart)
            Localize();
    }

    void OnDestroy()
    {
        LanguageManager.Remove(this);
    }

    void Start()
    {
        mStarted = true;

        if (localizeOnStart)
            Localize();
    }
    #endregion

    public void Set(IStringLibraryReader a_reader, StringLibrary a_stringLibrary, string a_colourSchemeKey = null, params object[] a_params)
    {
        // Clear does not touch the label, so Set relies on Append's Localize call to refresh the
        // text.
        Clear ();
        Append (a_reader, a_stringLibrary, a_colourSchemeKey, a_params);
    }
    
    public void Append(IStringLibraryReader a_reader, StringLibrary a_stringLibrary, string a_colourSchemeKey = null, params object[] a_params)
    {
        m_localizeData.Add (new LocalizeData (a_reader, a_stringLibrary, a_colourSchemeKey, a_params));
        Localize ();
    }

    public void Clear()
    {
        // The label keeps its current text until Localize runs again.
        m_localizeData.Clear ();
    }

    public void Localize()
    {
        string value = string.Empty;

        for( int i = 0; i < m_localizeData.Count; ++i )
        {
            LocalizeData data = m_localizeData[i];
            // A null entry or reader stops the whole build and leaves the label empty, discarding
            // entries already joined.
            if( data == null || data.Reader == null )
            {
                value = string.Empty;
                break;
            }

            StringLibrary lib = data.Library ?? UIManager.StringLibrary;

            // A missing library, whether given or from UIManager, empties the label in the same
            // way.
            if( lib == null )
            {
                value = string.Empty;
                break;
            }

            string dataValue = Localize (data.Reader, lib, data.Params );
            if( string.IsNullOrEmpty(data.ColourSchemeKey) == false )
            {
                // Add the colour tags
                dataValue = string.Format("[c][{0}]{1}[-][/c]", data.ColourSchemeKey, dataValue);
            }

            // Newlines go only between entries, so entries "a", "b" and "c" give "a\nb\nc", which
            // becomes "a b c" when StripNewLines is set.
            if( i < (m_localizeData.Count-1) )
            {
                // Add a new line
                dataValue += "\n";
            }

            value += dataValue;
        }

        UILabel label = gameObject.GetComponent<UILabel>();
        label.text = ProcessText (value);
    }
    
    private string ProcessText(string a_text)
    {
        if (m_stripNewLines)
        {
            // Carriage returns are removed before newlines become spaces, so "a\r\nb" becomes "a
            // b" rather than having two spaces.
            return a_text.Replace ("\r", string.Empty).Replace ("\n", " ");
        }
        
        return a_text;
    }

    /// <summary>
    /// Reads the reader's value as a format string, then resolves each parameter: a
    /// StringReaderParam is localized recursively with its own library and parameters, a
    /// StringParam is used as is, and anything else goes to LocalisationManager, or to ToString
    /// when there is no instance.
    /// </summary>
    public static string Localize(IStringLibraryReader a_reader, StringLibrary a_stringLibrary, params object[] a_params)
    {
        string value = a_reader.GetValue( a_stringLibrary );

        // Without parameters the value is returned unformatted, so braces in it are kept as
        // written.
        if( a_params != null && a_params.Length > 0 )
        {
            object[] localisedParams = new object[a_params.Length];
            for( int i = 0; i < a_params.Length; ++i )
            {
                object param = a_params[i];
                
                StringReaderParam asReaderParam = param as StringReaderParam;
                if (asReaderParam != null)
                {
                    localisedParams[i] = Localize (asReaderParam.Reader, asReaderParam.Library, asReaderParam.Params);
                }
                else
                {
                    StringParam asStringParam = param as StringParam;
                    if( asStringParam != null )
                    {
                        localisedParams[i] = asStringParam.String;
                    }
                    else if( LocalisationManager.Instance != null )
                    {
                        localisedParams[i] = LocalisationManager.Instance.LocaliseParameter( param, a_stringLibrary, true );
                    }
                    else
                    {
                        localisedParams[i] = param.ToString();
                    }
                }
            }

            value = string.Format( value, localisedParams );
        }

        return value;
    }

    public static bool ContainsReader( UILocalize a_localize, IStringLibraryReader a_reader )
    {
        for( int i = 0; i < a_localize.m_localizeData.Count; ++i )
        {
            LocalizeData data = a_localize.m_localizeData[i];
            // Both sides are typed as the interface, so this compares references, not content.
            if( data.Reader == a_reader )
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Rebuilds the text whether or not localizeOnStart is set.
    /// </summary>
    public void OnLanguageChanged(string a_language)
    {
        Localize ();
    }
}
