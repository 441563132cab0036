/*
 * An editor-created asset that describes which monster cards can appear as a faction's trial boss
 * and as its support. Difficulty entries keyed by class and category list monster counts and
 * brimstone flags. The asset holds data only; no selection happens here.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "TrialFactionBossConfig")]
public class TrialFactionBossConfig : ScriptableObject
{
	[Serializable]
	public class MonsterConfig
	{
		public CreatureType Faction;
		public DifficultyData[] DifficultyData;
		public MonsterCard[] CardPrefabs;
	}

	[Serializable]
	public class BossConfig
	{
		public MonsterConfig[] MonsterConfig;
	}

	/// <summary>
	/// Support adds quantity entries that pair card counts with brimstone counts to its monster
	/// configs.
	/// </summary>
	[Serializable]
	public class SupportConfig
	{
		public MonsterConfig[] MonsterConfig;
		public SupportQuantityData[] SupportQuantityData;
	}

	[SerializeField] private CreatureType m_faction;
	[SerializeField] private BossConfig m_bossData;
	[SerializeField] private SupportConfig m_supportData;

	public CreatureType Faction
	{
		get { return m_faction; }
	}

	public BossConfig BossData
	{
		get { return m_bossData; }
	}

	public SupportConfig SupportData
	{
		get { return m_supportData; }
	}

	[Serializable]
	public class DifficultyData
	{
		public AIClassType ClassType;
		public int Category;
		public MonsterData[] MonsterData;
	}

	[Serializable]
	public class MonsterData
	{
		public int Count;
		public bool Brimstone;
	}

	[Serializable]
	public class SupportQuantityData
	{
		public int CardQuantity;
		public int BrimstoneQuantity;
	}
}
