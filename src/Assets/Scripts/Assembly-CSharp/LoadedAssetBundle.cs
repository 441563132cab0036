using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A loaded asset bundle: here, the names of the assets registered to it.
/// </summary>
public class LoadedAssetBundle
{
    public class Bundle
    {
        private readonly string[] m_assetNames;

        public Bundle(IEnumerable<string> a_assetNames)
        {
            m_assetNames = a_assetNames.ToArray();
        }

        public string[] GetAllAssetNames()
        {
            return (string[])m_assetNames.Clone();
        }
    }

    public Bundle m_AssetBundle;

    public LoadedAssetBundle(IEnumerable<string> a_assetNames)
    {
        m_AssetBundle = new Bundle(a_assetNames);
    }
}
