/// <summary>
/// Holds the loaded BuildStamp and publishes itself through a static Instance, which Awake sets and
/// OnDestroy clears. Start waits frame by frame for an initialized AssetBundleManager, loads the
/// stamp while yielding each step of the request, and logs it unless it is null or its revision is
/// -1. Stamp stays null until the load finishes.
/// </summary>
public class BuildStampManager : UnityEngine.MonoBehaviour, IGlobalSingleton
{
    public const string BundleName = "buildstamp";

    public static BuildStampManager Instance;

    public BuildStamp Stamp { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    private System.Collections.IEnumerator Start()
    {
        while ( AssetBundleManager.Instance == null || !AssetBundleManager.Instance.IsInitialized() )
        {
            yield return null;
        }

        var request = AssetBundleManager.Instance.LoadAssetAsync< BuildStamp >( BundleName, BuildStamp.assetLocation );
        if ( !object.ReferenceEquals( request, null ) )
        {
            while ( request.MoveNext() )
            {
                yield return request.Current;
            }

            Stamp = request.GetAsset< BuildStamp >();
            if ( Stamp == null )
            {
                yield break;
            }
            else if ( Stamp.SvnRevision == -1 )
            {
                yield break;
            }

            UnityEngine.Debug.Log( Stamp );
        }
    }

    /// <summary>
    /// Reads the static field, so it is true whenever any live instance is registered.
    /// </summary>
    public bool HasInstance
    {
        get { return Instance != null; }
    }
}
