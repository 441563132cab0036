// Stand-in for UnityEngine.AssetBundle: no bundle files exist here; a bundle lists the asset names it is made with.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private readonly string[] m_assetNames;

        public AssetBundle(string a_name, string[] a_assetNames)
        {
            name = a_name;
            m_assetNames = a_assetNames;
        }

        public string[] GetAllAssetNames()
        {
            return (string[])m_assetNames.Clone();
        }
    }
}
