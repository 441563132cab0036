/*
 * Asset that stores one map layout's data together with its id and asset guid, both hidden in the
 * inspector. AssetId returns the same id, and the serialization callbacks do nothing.
 */
using UnityEngine;

public class MapLayoutDefinition : ScriptableObject, IAsset, ISerializationCallbackReceiver {
	[SerializeField, HideInInspector]
	string m_id;
	[SerializeField, HideInInspector]
	string m_assetGuid;

	[SerializeField] bool m_assetVisible;
	[SerializeField] Fentera.Data.MapLayoutData m_data = new Fentera.Data.MapLayoutData();

	public string Id { get { return m_id; } set { m_id = value; } }
	public Fentera.Data.MapLayoutData Data { get { return m_data; } }
	public string AssetId { get { return m_id; } }
	public string AssetGuid { get { return m_assetGuid; } }

	public void OnAfterDeserialize() { }
	public void OnBeforeSerialize() { }
}
