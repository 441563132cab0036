/*
 * Tests the card on top of the zoom view's container. It first applies the shared card filters,
 * then can also require that the card came from a given source. The source is judged by two
 * things: the card's type, and the container in its last history entry. Each origin has its own
 * helper. The deck-backed origins also accept the shared holding containers. These are the card's
 * discard deck, the card choice view and the offscreen container.
 */
using System;
using UnityEngine;

public class ConditionCardZoom : ConditionCard
{
	/// <summary>
	/// Selects which origin helper Check dispatches to. Encounter and Dealer expect the default
	/// card type.
	/// </summary>
	public enum CardOrigin
	{
		Encounter,
		Equipment,
		Blessing,
		Curse,
		Gain,
		Pain,
		Dealer
	}

	[Serializable]
	public class CheckOrigin
	{
		public bool Check;

		public CardOrigin Origin;
	}

	[SerializeField]
	private CheckOrigin m_origin;

	public override bool Check()
	{
		// An empty zoom container fails at once.
		Card topCard = UI3D.Instance.CardZoom.Container.TopCard;
		if (topCard == null)
		{
			return false;
		}
		// Base filters run before the origin check, so both must pass.
		if (!Check(topCard))
		{
			return false;
		}
		if (m_origin.Check)
		{
			switch (m_origin.Origin)
			{
			case CardOrigin.Encounter:
				return CheckEncounter(topCard);
			case CardOrigin.Equipment:
				return CheckEquipment(topCard);
			case CardOrigin.Blessing:
				return CheckBlessing(topCard);
			case CardOrigin.Curse:
				return CheckCurse(topCard);
			case CardOrigin.Gain:
				return CheckGain(topCard);
			case CardOrigin.Pain:
				return CheckPain(topCard);
			case CardOrigin.Dealer:
				return CheckDealer(topCard);
			default:
				// An enum value with no case here throws rather than passing silently.
				throw new NotImplementedException();
			}
		}
		return true;
	}

	/// <summary>
	/// Requires the default card type and that the card was last held by a map layout slot.
	/// </summary>
	private bool CheckEncounter(Card a_card)
	{
		if (a_card.CardType != default(CardType))
		{
			return false;
		}
		// Reads the container from LastContainer without checking it for null.
		CardContainer container = a_card.LastContainer.Container;
		return container is MapLayoutSlot;
	}

	/// <summary>
	/// Requires an equipment card last held by the equipment deck or one of the shared containers.
	/// </summary>
	private bool CheckEquipment(Card a_card)
	{
		if (a_card.CardType != CardType.Equipment)
		{
			return false;
		}
		CardContainer container = a_card.LastContainer.Container;
		return container == DeckManager.Instance.EquipmentDeck || CheckSharedContainers(container, a_card);
	}

	/// <summary>
	/// Same pattern as CheckEquipment, with blessing cards and the blessing deck.
	/// </summary>
	private bool CheckBlessing(Card a_card)
	{
		if (a_card.CardType != CardType.Blessing)
		{
			return false;
		}
		CardContainer container = a_card.LastContainer.Container;
		return container == DeckManager.Instance.BlessingDeck || CheckSharedContainers(container, a_card);
	}

	/// <summary>
	/// Same pattern as CheckEquipment, with curse cards and the curse deck.
	/// </summary>
	private bool CheckCurse(Card a_card)
	{
		if (a_card.CardType != CardType.Curse)
		{
			return false;
		}
		CardContainer container = a_card.LastContainer.Container;
		return container == DeckManager.Instance.CurseDeck || CheckSharedContainers(container, a_card);
	}

	/// <summary>
	/// Same pattern as CheckEquipment, with gain cards and the gain deck.
	/// </summary>
	private bool CheckGain(Card a_card)
	{
		if (a_card.CardType != CardType.Gain)
		{
			return false;
		}
		CardContainer container = a_card.LastContainer.Container;
		return container == DeckManager.Instance.GainDeck || CheckSharedContainers(container, a_card);
	}

	/// <summary>
	/// Same pattern as CheckEquipment, with pain cards and the pain deck.
	/// </summary>
	private bool CheckPain(Card a_card)
	{
		if (a_card.CardType != CardType.Pain)
		{
			return false;
		}
		CardContainer container = a_card.LastContainer.Container;
		return container == DeckManager.Instance.PainDeck || CheckSharedContainers(container, a_card);
	}

	/// <summary>
	/// Requires the default card type and the dealer deck itself. Unlike the deck origins, it does
	/// not accept the shared containers.
	/// </summary>
	private bool CheckDealer(Card a_card)
	{
		if (a_card.CardType != default(CardType))
		{
			return false;
		}
		CardContainer container = a_card.LastContainer.Container;
		return container == DeckManager.Instance.DealerDeck;
	}

	/// <summary>
	/// True for the discard deck chosen for this card, the card choice view's container or the
	/// offscreen container.
	/// </summary>
	private bool CheckSharedContainers(CardContainer a_container, Card a_card)
	{
		DeckManager instance = DeckManager.Instance;
		return a_container == instance.GetDiscardDeck(a_card) || a_container == UI3D.Instance.CardChoice.Container || a_container == instance.OffscreenContainer;
	}
}
