/*
 * Equips and unequips trial cards for the player. Listeners and the player's trials data are
 * updated at once, and the card is optionally moved to a target container before completion runs.
 * Completion notifies the static listeners and then the caller's callback; unequipping goes
 * through a discard when the target is a discard container.
 */
using System;

public class PlayerTrials
{
	public delegate void EquipDelegate(TrialCard a_card);

	public class EquipData
	{
		public TrialCard Card;

		public CardContainer TargetContainer;

		public float Duration = 0.5f;

		public bool InitObjective;

		public Action<TrialCard> Callback;
	}

	public static EquipDelegate OnEquip;

	public static EquipDelegate OnUnequip;

	public static void Equip(EquipData a_equipData)
	{
		a_equipData.Card.SubscribeEventListeners();
		Trials.Equip(Player.Instance.TrialsData, a_equipData.Card);
		// With no target container, completion runs at once without moving the card.
		if (!(a_equipData.TargetContainer != null))
		{
			Equip_Complete(a_equipData.Card, a_equipData);
			return;
		}
		Card.DealData dealData = new Card.DealData
		{
			Card = a_equipData.Card,
			ToContainer = a_equipData.TargetContainer,
			Duration = a_equipData.Duration,
			Callback = delegate(Card c, CardContainer cc)
			{
				Equip_Complete(c as TrialCard, a_equipData);
			}
		};
		Card.Deal(dealData);
	}

	private static void Equip_Complete(TrialCard a_card, EquipData a_equipData)
	{
		// The trial handles its own equip step before the listeners and the caller are notified.
		a_card.Trial.OnEquipped(a_equipData);
		if (OnEquip != null)
		{
			OnEquip(a_card);
		}
		if (a_equipData.Callback != null)
		{
			a_equipData.Callback(a_card);
		}
	}

	public static void Unequip(EquipData a_equipData)
	{
		a_equipData.Card.UnsubscribeEventListeners();
		Trials.Unequip(Player.Instance.TrialsData, a_equipData.Card);
		if (!(a_equipData.TargetContainer != null))
		{
			Unequip_Complete(a_equipData.Card, a_equipData);
			return;
		}
		Card.DealData dealData = new Card.DealData
		{
			Card = a_equipData.Card,
			ToContainer = a_equipData.TargetContainer,
			Duration = a_equipData.Duration,
			Callback = delegate(Card c, CardContainer cc)
			{
				Unequip_Complete(c as TrialCard, a_equipData);
			}
		};
		// Discard containers receive the card through Discard instead of Deal.
		if (DeckManager.Instance.IsDiscardContainer(dealData.ToContainer))
		{
			Card.Discard(dealData);
		}
		else
		{
			Card.Deal(dealData);
		}
	}

	private static void Unequip_Complete(TrialCard a_card, EquipData a_equipData)
	{
		if (OnUnequip != null)
		{
			OnUnequip(a_card);
		}
		if (a_equipData.Callback != null)
		{
			a_equipData.Callback(a_card);
		}
	}
}
