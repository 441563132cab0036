using System;

// A typed asset bundle link held by a node: the kind of asset it names, the bundle it names it in when the
// link gives none, and whether a node must have one.
[Serializable]
public abstract class AssetBundleLinkDefinition : AssetBundleLinkContainer
{
    protected abstract Type LinkType { get; }

    protected abstract string LinkDefaultBundle { get; }

    protected abstract bool LinkRequired { get; }

    public bool IsNull
    {
        get { return AssetBundleLinkAttribute.IsNull(AssetBundleLink); }
    }

    // The asset's name: the link's asset path without its bundle
    public string Name
    {
        get
        {
            string bundle, asset;
            AssetBundleManager.RefToBundleAndAsset(FullLink, out bundle, out asset);
            return asset;
        }
    }

    // The link with its bundle, the default bundle where it names none
    private string FullLink
    {
        // Only a link with no ':' gets the default. For example, "Goblin" with default bundle
        // "creatures" gives "creatures:Goblin".
        get { return AssetBundleLink.IndexOf(':') < 0 ? LinkDefaultBundle + ":" + AssetBundleLink : AssetBundleLink; }
    }

    // The asset of the link's type, from the asset bundle manager
    public new T Resolve<T>() where T : UnityEngine.Object
    {
        return Load() as T;
    }

    public AssetBundleLoadAssetOperation ResolveAsync()
    {
        // The asset loads at once; the operation only makes a waiting coroutine yield a frame.
        return new AssetBundleLoadAssetOperation(Load());
    }

    private UnityEngine.Object Load()
    {
        // IsNull is tested first because FullLink reads the link.
        return IsNull || AssetBundleManager.Instance == null ? null : AssetBundleManager.Instance.LoadAsset(FullLink, LinkType);
    }
}
