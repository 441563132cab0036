/*
 * Asset holding wheel spin timing for one difficulty: a turn duration, an out duration and an out
 * variance, all read-only at runtime. Its id and hidden guid serve IAsset. WheelSpinDifficultyLink
 * resolves it through the asset manager's wheel spin difficulty collection.
 */
using System;
using UnityEngine;

/// <summary>
/// Instance of a WheelSpinDifficulty.
/// </summary>
public class WheelSpinDifficulty : MonoBehaviour, IAsset, ISerializationCallbackReceiver
{
	[SerializeField] private string m_id = null;
	
	[SerializeField, HideInInspector] private string m_assetGuid = null;

	/// <summary>
	/// All three stay 0 unless set in the inspector; no code here writes them.
	/// </summary>
	[SerializeField] private float m_turnDuration = 0f;
	[SerializeField] private float m_outDuration = 0f;
	[SerializeField] private float m_outVariance = 0f;

	public string Id
	{
		get { return m_id; }
		set { m_id = value; }
	}

	public float TurnDuration
	{
		get { return m_turnDuration; }
	}

	public float OutDuration
	{
		get { return m_outDuration; }
	}

	public float OutVariance
	{
		get { return m_outVariance; }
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
public class WheelSpinDifficultyLink : AssetLink<WheelSpinDifficulty>
{
	public override Type Type
	{
		get { return typeof(WheelSpinDifficulty); }
	}

	public override IAssetQuery<WheelSpinDifficulty> AssetLibrary
	{
		get { return AssetManager.Instance.WheelSpinDifficulties; }
	}
}
