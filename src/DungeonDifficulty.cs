/*
 * Holds one difficulty setting as nine animation curves, one per deck. Apply hands them to the
 * running deck manager's decks as displacement curves. Through IAsset it exposes its id and a
 * hidden guid for asset lookup. DungeonDifficultyLink resolves references to it through the asset
 * manager's difficulty collection.
 */
using UnityEngine;

using System;

/// <summary>
/// Instance of a DungeonDifficulty.
/// </summary>
public class DungeonDifficulty : MonoBehaviour, IAsset, ISerializationCallbackReceiver
{
	[SerializeField] private string m_id = null;
	
	/// <summary>
	/// Hidden in the inspector and exposed only read-only through AssetGuid.
	/// </summary>
	[SerializeField, HideInInspector] private string m_assetGuid = null;

	[SerializeField] private AnimationCurve m_encounterCurve = null;
	[SerializeField] private AnimationCurve m_equipmentCurve = null;
	[SerializeField] private AnimationCurve m_monsterCurve = null;
	[SerializeField] private AnimationCurve m_painCurve = null;
	[SerializeField] private AnimationCurve m_gainCurve = null;
	[SerializeField] private AnimationCurve m_blessingCurve = null;
	[SerializeField] private AnimationCurve m_curseCurve = null;
	[SerializeField] private AnimationCurve m_trialCurve = null;
	[SerializeField] private AnimationCurve m_rewardCurve = null;

	public string Id
	{
		get { return m_id; }
		set { m_id = value; }
	}

	/// <summary>
	/// Applies the difficulty to the current game.
	/// </summary>
	public void Apply()
	{
		// When there is no deck manager instance nothing is assigned. Any curve left null in the
		// inspector is assigned to its deck as null.
		DeckManager deckManager = DeckManager.Instance;

		if (deckManager != null)
		{
			deckManager.EncounterDeck.DisplacementCurve = m_encounterCurve;
			deckManager.MonsterDeck.DisplacementCurve = m_monsterCurve;
			deckManager.EquipmentDeck.DisplacementCurve = m_equipmentCurve;
			deckManager.GainDeck.DisplacementCurve = m_gainCurve;
			deckManager.PainDeck.DisplacementCurve = m_painCurve;
			deckManager.BlessingDeck.DisplacementCurve = m_blessingCurve;
			deckManager.CurseDeck.DisplacementCurve = m_curseCurve;
			deckManager.TrialDeck.DisplacementCurve = m_trialCurve;
			deckManager.RewardDeck.DisplacementCurve = m_rewardCurve;
		}
	}

	#region IAsset
	
	/// <summary>
	/// Reads the same field as Id, so setting Id also changes the asset id used for lookups.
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
public class DungeonDifficultyLink : AssetLink<DungeonDifficulty>
{
	public override Type Type
	{
		get { return typeof(DungeonDifficulty); }
	}

	public override IAssetQuery<DungeonDifficulty> AssetLibrary
	{
		get { return AssetManager.Instance.DungeonDifficulties; }
	}
}
