/*
 * A component asset that holds the shuffle count and the shuffle duration for one chance-shuffle
 * difficulty tier. Only Id is writable. Id and AssetId both read m_id, and the serialization
 * callbacks do nothing.
 */
using UnityEngine;

public class ChanceShuffleDifficulty : MonoBehaviour, IAsset, ISerializationCallbackReceiver
{
    [SerializeField]
    private string m_id;

    /// <summary>
    /// Hidden in the inspector and never assigned in this class; AssetGuid only reads it back.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private string m_assetGuid;

    // Number of times to shuffle the cards
    [SerializeField]
    private int m_count;

    // Time taken to shuffle the cards
    [SerializeField]
    private float m_speed;

    public string Id
    {
        get
        {
            return m_id;
        }
        set
        {
            m_id = value;
        }
    }

    public int Count
    {
        get
        {
            return m_count;
        }
    }

    public float Speed
    {
        get
        {
            return m_speed;
        }
    }

    public string AssetId
    {
        get
        {
            return m_id;
        }
    }

    public string AssetGuid
    {
        get
        {
            return m_assetGuid;
        }
    }

    public void OnAfterDeserialize()
    {
    }

    public void OnBeforeSerialize()
    {
    }
}
