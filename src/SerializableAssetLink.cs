/*
 * Serializable copy of an AssetLink's id and guid, rebuilt by Get into an AssetLink of a type the
 * caller chooses.
 */
using System;

[Serializable]
public class SerializableAssetLink
{
    public string m_id;
    public string m_assetGuid;

    public SerializableAssetLink(AssetLink a_asset)
    {
        m_id = a_asset.Id;
        m_assetGuid = a_asset.AssetGuid;
    }

    public string Id { get { return m_id; } set { m_id = value; } }
    public string AssetGuid { get { return m_assetGuid; } set { m_assetGuid = value; } }
    public bool IsNull { get { return string.IsNullOrEmpty(m_id); } }
    /// <summary>
    /// a_type needs a parameterless constructor and must derive from AssetLink for the cast to
    /// succeed.
    /// </summary>
    public AssetLink Get(Type a_type) 
    {
        AssetLink retVal = Activator.CreateInstance(a_type) as AssetLink;
        retVal.Id = m_id;
        retVal.AssetGuid = m_assetGuid;
        return retVal; 
    } 
}
