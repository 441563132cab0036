/// <summary>
/// StringParam wraps one string. StringReaderParam bundles a string-library reader, the library to
/// resolve it with and extra format arguments. Both only store what their constructors receive and
/// expose it read-only.
/// </summary>
public class StringParam
{
    private string m_string;

    public StringParam( string a_string )
    {
        m_string = a_string;
    }

    public string String { get { return m_string; } }
}

public class StringReaderParam
{
    private IStringLibraryReader m_reader;
    private StringLibrary m_library;
    private object[] m_params;

    public StringReaderParam( IStringLibraryReader a_reader, StringLibrary a_library, params object[] a_params )
    {
        m_reader = a_reader;
        m_library = a_library;
        m_params = a_params;
    }

    public IStringLibraryReader Reader { get { return m_reader; } }
    public StringLibrary Library { get { return m_library; } }
    public object[] Params { get { return m_params; } }
}
