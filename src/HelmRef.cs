/*
 * Defines a helm asset: it reports the Helm type, supplies the helm prefab path used for loading
 * and reads its defence stat from the player's helm defence.
 */
using UnityEngine;

/// <summary>
/// Asset defining a helm - references helm prefab path
/// </summary>

public class HelmRef : DefenceEquipmentRef
{
	[SerializeField] [AssetBundleLink(typeof(Helm), "eq/helm/{0}")] private string m_helm = null;
	/// <summary>
	/// Stays -1 unless it is set in the inspector.
	/// </summary>
	[SerializeField] private float m_bashStunAccumulativeMultiplier = -1f;
	public override Equipment.EquipmentType Type
	{
		get { return Equipment.EquipmentType.Helm; }
	}

	public override string EquipmentPrefabPath
	{
		get { return m_helm; }
	}
	
	public override PlayerDefenceStat Stat
	{
		get { return Player.Instance.DefenceHelm; }
	}

	public float BashStunAccumulativeMultiplier 
	{
		get { return m_bashStunAccumulativeMultiplier; }
	}
}
