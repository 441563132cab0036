/*
 * Passes when the current encounter uses a configured card. It can also require that the
 * encounter's dungeon history count falls on the right side of a value.
 */
using System;
using UnityEngine;

public class ConditionEncounter : Condition
{
	public enum CheckType
	{
		LessThanEqual,
		GreaterThanEqual
	}

	/// <summary>
	/// Optional bound on Encounter.DungeonHistoryCount. CheckType selects which side of Value
	/// passes.
	/// </summary>
	[Serializable]
	public class Count
	{
		public bool Check;

		public CheckType CheckType;

		public int Value;
	}

	[SerializeField]
	[AssetLinkType(typeof(EncounterCard))]
	private CardLink m_card;

	[SerializeField]
	private Count m_count;

	public override bool Check()
	{
		if (Encounter.Instance == null)
		{
			return false;
		}
		// Compares card data ids, not card instances.
		if (m_card.Id != Encounter.Instance.Card.CardData.Id)
		{
			return false;
		}
		if (m_count.Check)
		{
			int dungeonHistoryCount = Encounter.Instance.DungeonHistoryCount;
			switch (m_count.CheckType)
			{
			// Both directions include equality. For example, GreaterThanEqual with a Value of 2
			// passes a count of 2 and fails a count of 1.
			case CheckType.GreaterThanEqual:
				if (dungeonHistoryCount < m_count.Value)
				{
					return false;
				}
				break;
			case CheckType.LessThanEqual:
				if (dungeonHistoryCount > m_count.Value)
				{
					return false;
				}
				break;
			default:
				throw new System.NotSupportedException();
			}
		}
		return true;
	}
}
