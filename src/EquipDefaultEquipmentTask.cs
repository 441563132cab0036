/*
 * Restores default equipment for the selected equipment types through a chain of callbacks, each
 * step started by the previous one. The default shield is handled first, then cards to unequip and
 * defaults to equip are collected. Each unequipped card is reserved, all reserved cards are
 * batch-dealt to the reserve deck, and then each default is unreserved and equipped before
 * EndAction. Every unequipped card is also appended to m_unequippedCards when that list exists.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using System.Collections.Generic;
using System;
using Fentera.Data;

#pragma warning disable 0649

[Name("Equip Default Equipment Task")]
public class EquipDefaultEquipmentTask : ActionTask
{
	private List<EquipmentCard> m_cardsToUnequip;
	private List<Card> m_reservedCardsToDeal;

	private List<EquipmentCard> m_cardsToEquip;
	
	[SerializeField]
	[HideInInspector]
	public BBParameter<Equipment.EquipmentType> m_equipmentType = new BBParameter<Equipment.EquipmentType>();

	[SerializeField]
	[HideInInspector]
	public BBParameter<List<CardLink>> m_unequippedCards = new BBParameter<List<CardLink>>();

	protected override void OnExecute()
	{
		m_cardsToUnequip = new List<EquipmentCard>();
		m_reservedCardsToDeal = new List<Card>();

		m_cardsToEquip = new List<EquipmentCard>();
		
		ModifyShield();
	}

	private void RecordUnequip(EquipmentCard a_card)
	{
		if (m_unequippedCards.value != null)
		{
			m_unequippedCards.value.Add(new CardLink(a_card));
		}
	}

	private void ModifyShield()
	{
		EquipmentCard defaultShieldCard = null;
		
		Inventory.Data inventoryData = Player.Instance.InventoryData;
		// The default shield is swapped in only after a one-handed setup and only if it is not
		// already equipped; the shield currently equipped is recorded as unequipped.
		if (inventoryData.LastHandedness == Handedness.OneHanded)
		{
			EquipmentCard shieldCard = Inventory.GetDefaultCard(inventoryData, Equipment.EquipmentType.Shield);
			if (shieldCard != null && !shieldCard.IsEquipped)
			{
				defaultShieldCard = shieldCard;
			}
		}
		
		if (defaultShieldCard != null)
		{
			EquipmentCard equippedShieldCard = Inventory.GetEquippedCard(inventoryData, Equipment.EquipmentType.Shield);
			RecordUnequip(equippedShieldCard);
			PlayerEquipment.SwapEquip(defaultShieldCard, DeckManager.Instance.InventoryContainer, OnModifyShieldComplete, 0.5f);
		}
		else
		{
			OnModifyShieldComplete(null, null);
		}
	}

	private void OnModifyShieldComplete(Card a_defaultShieldCard, CardContainer a_container)
	{
		ModifyOthers();
	}

	private void ModifyOthers()
	{
		Inventory.Data inventoryData = Player.Instance.InventoryData;
		
		var Values = Enum.GetValues(typeof(Equipment.EquipmentType));
		
		// get every eq card to unequip/re-equip
		for (int i = 0; i < Values.Length; ++i)
		{
			Equipment.EquipmentType eqType = (Equipment.EquipmentType)Values.GetValue(i);
			
			// Shields are skipped here because ModifyShield has already handled them.
			if (eqType == Equipment.EquipmentType.Shield)
			{
				continue;
			}
			
			if ((eqType & m_equipmentType.value) == 0)
			{
				continue;
			}
			
			EquipmentCard eqCard = null;
			// Weapons use the default for the last handedness; other types use the plain default.
			if (eqType == Equipment.EquipmentType.Weapon)
			{
				eqCard = Inventory.GetDefaultWeaponCard(inventoryData, inventoryData.LastHandedness);
			}
			else
			{
				eqCard = Inventory.GetDefaultCard(inventoryData, eqType);
			}
				
			// Three cases: a default that is not equipped is queued to equip and the slot is
			// cleared; a default that is already equipped leaves the slot alone; no default clears
			// the slot.
			bool shouldUnequip = false;
			
			if (eqCard != null)
			{
				if (!eqCard.IsEquipped)
				{
					m_cardsToEquip.Add(eqCard);
					shouldUnequip = true;
				}
			}
			else
			{
				shouldUnequip = true;
			}
				
			if (shouldUnequip)
			{
				foreach (var card in Inventory.GetEquippedCards(Player.Instance.InventoryData, eqType))
				{
					m_cardsToUnequip.Add(card);
					RecordUnequip(card);
				}
			}
		}
		
		NextUnequip();
	}

	private void NextUnequip()
	{
		// Serial queue: each unequip leads to Reserve, whose callback calls back here, so only one
		// card moves at a time.
		if (m_cardsToUnequip.Count > 0)
		{
			EquipmentCard card = m_cardsToUnequip[0];
			m_cardsToUnequip.RemoveAt(0);
			PlayerEquipment.Unequip(card, false, (Card c, CardContainer cc) =>
			{
				Reserve(c as EquipmentCard);
			}, 0.5f);
		}
		else
		{
			// Once the queue is empty, a copy of the reserved cards is dealt to the reserve deck,
			// and its callback starts the unreserve and equip phase.
			var batchDeal = new CardBatchDeal.Data()
			{
				Cards = new List<Card>(m_reservedCardsToDeal),
				ToContainer = DeckManager.Instance.ReserveDeck,
				
				QueueCallback = (CardBatchDeal.Data d) =>
				{
					OnUnequipsComplete();
				}
			};
			
			Card.Deal(batchDeal);
		}
	}

	private void Reserve(EquipmentCard a_card)
	{
		m_reservedCardsToDeal.Add(a_card);
		
		PlayerEquipment.Reserve(a_card, (Card c, CardContainer cc) =>
		{
			NextUnequip();
		});
	}

	private void OnUnequipsComplete()
	{
		NextUnreserve();
	}

	private void NextUnreserve()
	{
		// Each default is unreserved, then equipped, and the equip callback comes back here until
		// the queue is empty.
		if (m_cardsToEquip.Count > 0)
		{
			EquipmentCard card = m_cardsToEquip[0];
			m_cardsToEquip.RemoveAt(0);

			PlayerEquipment.Unreserve(card, (Card c, CardContainer cc) =>
			{
				Equip(c as EquipmentCard);
			});
		}
		else
		{
			OnEquipsComplete();
		}
	}

	private void Equip(EquipmentCard a_card)
	{
		PlayerEquipment.Equip(a_card, DeckManager.Instance.InventoryContainer, (Card c, CardContainer cc) =>
		{
			NextUnreserve();
		}, 0.5f);
	}

	private void OnEquipsComplete()
	{
		EndAction();
	}
}
