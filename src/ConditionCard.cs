/*
 * Base for card conditions: subclasses pick a card, then the shared Check(Card) runs it through a
 * set of optional filters. Each filter has its own Check flag, so it applies only when enabled in
 * the inspector. A card passes only if every enabled filter accepts it.
 */
using System;
using UnityEngine;

public abstract class ConditionCard : Condition
{
	[Serializable]
	public class CheckType
	{
		public bool Check;

		public CardType Type;
	}

	[Serializable]
	public class CheckEquipmentType
	{
		public bool Check;

		public Equipment.EquipmentType Type;
	}

	[Serializable]
	public class CheckFortuneType
	{
		public bool Check;

		public string Category;
	}

	[Serializable]
	public class LastContainer
	{
		public bool Check;

		public CardContainer Container;
	}

	[Serializable]
	public class CheckTeam
	{
		public bool Check;

		public TeamType Team;
	}

	[Serializable]
	public class CheckRarity
	{
		public bool Check;

		public CardRarity Rarity;
	}

	[Serializable]
	public class CheckToken
	{
		public bool Check;

		public bool HasToken;
	}

	[SerializeField]
	private string m_cardId;

	[SerializeField]
	private CheckType m_type;

	[SerializeField]
	private CheckEquipmentType m_equipmentType;

	[SerializeField]
	private CheckFortuneType m_fortuneType;

	[SerializeField]
	private LastContainer m_lastContainer;

	[SerializeField]
	private CheckTeam m_checkTeam;

	[SerializeField]
	private CheckRarity m_checkRarity;

	[SerializeField]
	private CheckToken m_checkToken;

	/// <summary>
	/// Filters run in order and the first failing filter returns false. A filter tied to a card
	/// subclass (fortune, spawner or equipment) fails for a card of any other class, even if its
	/// value would otherwise match.
	/// </summary>
	protected bool Check(Card a_card)
	{
		// An empty or null id turns off the id filter.
		if (!string.IsNullOrEmpty(m_cardId) && m_cardId != a_card.CardData.Id)
		{
			return false;
		}
		CardType cardType = a_card.CardType;
		if (m_type.Check && m_type.Type != cardType)
		{
			return false;
		}
		if (m_lastContainer.Check)
		{
			Card.ContainerHistory lastContainer = a_card.LastContainer;
			// A card with no container history fails whenever the last-container filter is on.
			if (lastContainer == null)
			{
				return false;
			}
			if (lastContainer.Container != m_lastContainer.Container)
			{
				return false;
			}
		}
		if (m_fortuneType.Check)
		{
			FortuneCard fortuneCard = a_card as FortuneCard;
			if (fortuneCard == null)
			{
				return false;
			}
			if (m_fortuneType.Category != fortuneCard.Category)
			{
				return false;
			}
		}
		if (m_checkTeam.Check)
		{
			SpawnerCard spawnerCard = a_card as SpawnerCard;
			if (spawnerCard == null)
			{
				return false;
			}
			if (spawnerCard.Team != m_checkTeam.Team)
			{
				return false;
			}
		}
		if (m_checkRarity.Check && a_card.Rarity != m_checkRarity.Rarity)
		{
			return false;
		}
		// Compares whether the card has a token owner with HasToken. For example, HasToken false
		// fails any card whose TokenOwner is set.
		if (m_checkToken.Check && (a_card.TokenOwner != null) != m_checkToken.HasToken)
		{
			return false;
		}
		if (m_equipmentType.Check)
		{
			EquipmentCard equipmentCard = a_card as EquipmentCard;
			if (equipmentCard == null)
			{
				return false;
			}
			if (m_equipmentType.Type != equipmentCard.EquipmentCategory)
			{
				return false;
			}
		}
		return true;
	}
}
