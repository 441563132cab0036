/*
 * Passes when, for each equipment slot type selected in m_equipmentType, the player has an item
 * equipped whose card Id matches a card in the challenge's default equipment. OnCheck builds the
 * list of default cards, and CheckCards walks the slot types in a fixed order, returning false at
 * the first empty or non-default item. CheckEquipment does the per-item Id lookup. Selecting
 * Gloves throws NotSupportedException once all earlier selected slots have passed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name( "Has Default Equipment Equipped" )]
public class ConditionTaskHasDefaultEquipment : ConditionTask
{
	#region Variables

	/// <summary>
	/// A filter on types/slots of equipment that need to be checked
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public Equipment.EquipmentType m_equipmentType;

	#endregion // Variables

	#region Properties

	protected override string info
	{
		get
		{
			// Builds text such as "has default (Weapon, Shield)" by listing each enum value whose
			// bits overlap the filter, then trimming the trailing separator.
			string description = "has default ";

			description += "(";
			foreach ( Equipment.EquipmentType type in Enum.GetValues( typeof( Equipment.EquipmentType ) ) )
			{
				if ( ( m_equipmentType & type ) != 0 )
				{
					description += type + ", ";
				}
			}
			description = description.TrimEnd( ',', ' ' ) + ")";

			return description;
		}
	}

	#endregion // Properties

	#region Methods

	/// <summary>
	/// Cast&lt;EquipmentCard&gt; throws InvalidCastException if the default equipment holds any
	/// card that is not an EquipmentCard.
	/// </summary>
	protected override bool OnCheck()
	{
		// generate a list of the cards we want to check for from the default equipment
		List<EquipmentCard> requiredCards = Challenge.Instance.DefaultEquipment.Cards.Cast<EquipmentCard>().ToList();
		if ( !CheckCards( requiredCards ) )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Each selected slot must be filled and pass CheckEquipment; unselected slots are ignored.
	/// </summary>
	private bool CheckCards( List<EquipmentCard> a_cards )
	{
		// inventory information
		Inventory.Data inventoryData = Player.Instance.InventoryData;

		if ( ( m_equipmentType & Equipment.EquipmentType.Weapon ) != 0 )
		{
			if ( inventoryData.Weapon == null )
			{
				return false;
			}

			if ( !CheckEquipment( m_equipmentType, Equipment.EquipmentType.Weapon, a_cards, inventoryData.Weapon.Card ) )
			{
				return false;
			}
		}

		if ( ( m_equipmentType & Equipment.EquipmentType.Shield ) != 0 )
		{
			if ( inventoryData.Shield == null )
			{
				return false;
			}

			if ( !CheckEquipment( m_equipmentType, Equipment.EquipmentType.Shield, a_cards, inventoryData.Shield.Card ) )
			{
				return false;
			}
		}

		if ( ( m_equipmentType & Equipment.EquipmentType.Armour ) != 0 )
		{
			if ( inventoryData.Armour == null )
			{
				return false;
			}

			if ( !CheckEquipment( m_equipmentType, Equipment.EquipmentType.Armour, a_cards, inventoryData.Armour.Card ) )
			{
				return false;
			}
		}

		if ( ( m_equipmentType & Equipment.EquipmentType.Helm ) != 0 )
		{
			if ( inventoryData.Helm == null )
			{
				return false;
			}

			if ( !CheckEquipment( m_equipmentType, Equipment.EquipmentType.Helm, a_cards, inventoryData.Helm.Card ) )
			{
				return false;
			}
		}

		if ( ( m_equipmentType & Equipment.EquipmentType.Gloves ) != 0 )
		{
			// Reached only when Gloves is selected and every earlier selected slot passed, so the
			// check throws instead of returning.
			throw new NotSupportedException();
		}

		if ( ( m_equipmentType & Equipment.EquipmentType.Artifact ) != 0 )
		{
			if ( inventoryData.Artifact == null )
			{
				return false;
			}

			if (!CheckEquipment( m_equipmentType, Equipment.EquipmentType.Artifact, a_cards, inventoryData.Artifact.Card ))
			{
				return false;
			}
		}

		// Rings need at least one entry, and every non-null ring must match a default card; null
		// entries are skipped.
		if ( ( m_equipmentType & Equipment.EquipmentType.Ring ) != 0 )
		{
			if ( inventoryData.Rings == null || inventoryData.Rings.Count == 0 )
			{
				return false;
			}

			foreach ( Ring.Data r in inventoryData.Rings )
			{
				if ( r != null && !CheckEquipment( m_equipmentType, Equipment.EquipmentType.Ring, a_cards, r.Card ))
				{
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// CheckCards only calls this for a type already present in the filter, so the outer test
	/// always holds for those calls. A null card fails. Otherwise the item passes only if some
	/// default card has the same CardData.Id.
	/// </summary>
	private bool CheckEquipment( Equipment.EquipmentType a_validTypes, Equipment.EquipmentType a_type, List<EquipmentCard> a_equipmentCards, Card a_card )
	{
		if ( (a_validTypes & a_type) != 0)
		{
			if (a_card == null)
			{
				return false;
			}

			// now check for a match in cards
			if ( !a_equipmentCards.Any( c => c.CardData.Id == a_card.CardData.Id ) )
			{
				return false;
			}
		}

		return true;
	}

	#endregion // Methods
}
