/*
 * Reads one of three history counts from the encounter prefab of the agent encounter card and
 * stores it in a blackboard int, chosen by m_historyType.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Encounter")]
[Name("Get Encounter History Count")]
public class GetEncounterHistoryCount : ActionTaskCard
{
	/// <summary>
	/// Selects the profile-wide, dungeon-wide or level-wide count.
	/// </summary>
	public enum HistoryType
	{
		Profile,
		Dungeon,
		DungeonLevel
	}

	#region Fields

	[SerializeField, HideInInspector]
	public BBParameter<HistoryType> m_historyType = new BBParameter<HistoryType>();

	[SerializeField, HideInInspector]
	public BBParameter<int> m_target = new BBParameter<int>();

	#endregion

	protected override void OnExecute()
	{
		var encounterCard = Card as EncounterCard;
		if (encounterCard != null)
		{
			// When the agent is not an encounter card, the target keeps its previous value.
			m_target.value = GetHistoryCount(encounterCard, m_historyType);
		}

		EndAction();
	}

	private int GetHistoryCount(EncounterCard a_card, HistoryType a_type)
	{
		var encounter = a_card.EncounterPrefab;
		// A card without an encounter prefab, or an unknown type value, yields 0.
		if (encounter != null)
		{
			switch (a_type)
			{
				case HistoryType.Profile:
					return a_card.EncounterPrefab.HistoryCount;
				case HistoryType.Dungeon:
					return a_card.EncounterPrefab.DungeonHistoryCount;
				case HistoryType.DungeonLevel:
					return a_card.EncounterPrefab.LevelHistoryCount;
				default:
					return 0;
			}
		}
		return 0;
	}
}
