/*
 * Asset component for a token's look: a model prefab, an effect set prefab and a sprite name. Its
 * id doubles as the asset id. TokenAppearanceLink resolves links to it through the AssetManager's
 * TokenAppearances library.
 */
using UnityEngine;

public class TokenAppearance : MonoBehaviour, IAsset, ISerializationCallbackReceiver
{
	[SerializeField]
	private string m_id;

	/// <summary>
	/// Hidden in the inspector and read only through AssetGuid; no code in this class writes it.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	private string m_assetGuid;

	[SerializeField]
	private Model m_modelPrefab;

	[SerializeField]
	private EffectSet m_effectSetPrefab;

	[SerializeField]
	private string m_spriteName;

	public string Id     { get { return m_id; } set { m_id = value; } }
	public Model ModelPrefab { get { return m_modelPrefab; }   }
	public EffectSet EffectSetPrefab { get { return m_effectSetPrefab; }   }
	public string SpriteName  { get { return m_spriteName; }  }

	#region IAsset Members

	public string AssetId { get { return m_id; } }
	public string AssetGuid { get { return m_assetGuid; } }

	/// <summary>
	/// Both serialization callbacks are empty.
	/// </summary>
	public void OnAfterDeserialize()
	{
	}

	public void OnBeforeSerialize()
	{
	}

	#endregion
}

[System.Serializable]
public class TokenAppearanceLink : AssetLink<TokenAppearance>
{
	public override System.Type Type { get { return typeof(TokenAppearance); } }
	public override IAssetQuery<TokenAppearance> AssetLibrary { get { return AssetManager.Instance.TokenAppearances; } }
}
