using UnityEngine;

/// <summary>
/// A loaded asset bundle, as the asset bundle manager hands it out.
/// </summary>
public class LoadedAssetBundle
{
    public AssetBundle m_AssetBundle;

    /// <summary>
    /// Stores the bundle as given; a null bundle is kept as null.
    /// </summary>
    public LoadedAssetBundle(AssetBundle a_assetBundle)
    {
        m_AssetBundle = a_assetBundle;
    }
}
