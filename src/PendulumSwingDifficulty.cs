/*
 * Asset holding one pendulum swing difficulty value, a time read through Time, with its id and
 * hidden guid exposed for asset lookup. PendulumSwingDifficultyLink resolves it through the asset
 * manager's pendulum swing difficulty collection.
 */
using System;
using UnityEngine;

/// <summary>
/// Instance of a PendulumSwingDifficulty.
/// </summary>
public class PendulumSwingDifficulty : MonoBehaviour, IAsset, ISerializationCallbackReceiver
{
	[SerializeField] private string m_id = null;
	
	[SerializeField, HideInInspector] private string m_assetGuid = null;

	/// <summary>
	/// Stays 0 unless set in the inspector; nothing at runtime writes it.
	/// </summary>
	[SerializeField] private float m_time = 0f;

	public string Id
	{
		get { return m_id; }
		set { m_id = value; }
	}

	public float Time
	{
		get { return m_time; }
	}
	
	#region IAsset
	
	/// <summary>
	/// Reads the same field as Id, so setting Id changes the asset id.
	/// </summary>
	public string AssetId
	{
		get { return m_id; }
	}

	public string AssetGuid
	{
		get { return m_assetGuid; }
	}
	
	#endregion
	#region ISerializationCallbackReceiver
	
	public void OnAfterDeserialize()
	{
	}
	
	public void OnBeforeSerialize()
	{
	}
	
	#endregion
}

/// <summary>
/// Stored to prevent asset lookups during gameplay.
/// </summary>
[Serializable]
public class PendulumSwingDifficultyLink : AssetLink<PendulumSwingDifficulty>
{
	public override Type Type
	{
		get { return typeof(PendulumSwingDifficulty); }
	}

	public override IAssetQuery<PendulumSwingDifficulty> AssetLibrary
	{
		get { return AssetManager.Instance.PendulumSwingDifficulties; }
	}
}
