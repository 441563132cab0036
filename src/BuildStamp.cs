/// <summary>
/// Read-only record of build metadata stored as a ScriptableObject asset. Private serialized fields
/// hold the version, revision, build number, build time, machine and user, and getters expose them.
/// ToString writes four of these on separate lines and leaves out Machine and User.
/// </summary>
public class BuildStamp : UnityEngine.ScriptableObject
{
    /// <summary>
    /// Asset name that BuildStampManager passes to LoadAssetAsync when loading the stamp from its
    /// bundle.
    /// </summary>
    public static string assetLocation = "Assets/Prefabs/BuildStamp.asset";

    public int BuildNumber
    {
        get { return m_buildNumber; }
    }

    public int SvnRevision
    {
        get { return m_svnRevision; }
    }

    public string Machine
    {
        get { return m_machine; }
    }

    public string User
    {
        get { return m_user; }
    }

    public string BuildTimeUTC
    {
        get { return m_buildTimeUTC; }
    }

    public string BuildVersion
    {
        get { return m_version; }
    }

    public override string ToString()
    {
        var sb = new System.Text.StringBuilder();
        sb.Append( "Version: " );
        sb.AppendLine( m_version );
        sb.Append( "SVN Revision: " );
        sb.AppendLine( m_svnRevision.ToString() );
        sb.Append( "Build Number: " );
        sb.AppendLine( m_buildNumber.ToString() );
        sb.Append( "Build Time: " );
        sb.AppendLine( m_buildTimeUTC );
        return sb.ToString();
    }

    [UnityEngine.SerializeField]
    private string m_buildTimeUTC;

    [UnityEngine.SerializeField]
    private string m_machine;

    [UnityEngine.SerializeField]
    private string m_user;

    [UnityEngine.SerializeField]
    private int m_svnRevision;

    [UnityEngine.SerializeField]
    private int m_buildNumber;

    [UnityEngine.SerializeField]
    private string m_version;
}
