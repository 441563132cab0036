using UnityEngine;

/// <summary>
/// string library for challenges.  contains all of the info for a specific challenge's strings
/// </summary>
[ExecuteInEditMode]
public class ChallengeStringLibrary : LocalStringLibrary, IAsset, ISerializationCallbackReceiver
{
    ////////////////////////////////////////
    //IAsset start
    public string AssetId { get { return name; } }
    /// <summary>
    /// Unlike AssetId, which follows the object name and changes on rename, the guid is read from
    /// the serialized field.
    /// </summary>
    public string AssetGuid { get { return m_assetGuid; } }
    //IAsset end
    ////////////////////////////////////////

    [SerializeField]
    private string m_assetGuid;

    [SerializeField]
    private bool m_assetVisible;

    public void OnAfterDeserialize()
    {
    }

    public void OnBeforeSerialize()
    {
    }
}
