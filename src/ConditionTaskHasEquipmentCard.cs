/*
 * Passes when the card referenced by m_card matches, by CardData.Id, one of the player's equipped
 * cards, or a reserve card when m_checkReserve is set. Validate reports when no card has been set.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Random = UnityEngine.Random;

[Name( "Has Equipment Card" )]
public class ConditionTaskHasEquipmentCard : ConditionTask
{
	#region Variables

	/// <summary>
	/// The equipment card to check the player if it has
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public BBParameter<CardLink> m_card;

	/// <summary>
	/// If we should check the player's reserve as well for the card
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public bool m_checkReserve;

	#endregion // Variables

	#region Properties

	protected override string info
	{
		get
		{
			// Without a blackboard variable, a link that resolves to null shows the placeholder;
			// with one, the parameter's own text is used below.
			if ( m_card == null || !m_card.useBlackboard && m_card.value.Resolve() == null )
			{
				return "<b>*SPECIFY EQUIPMENT CARD*<b>";
			}
			// For a directly set card, the object's name is shown with the "EquipmentCard_" prefix
			// removed.
			string description = ( m_card.useBlackboard ? m_card.ToString() : m_card.value.Resolve().gameObject.name.Replace( "EquipmentCard_", string.Empty ) ) + " is equipped";
			if ( m_checkReserve )
			{
				description += " or is in reserve";
			}
			return description;
		}
	}

	#endregion // Properties

	#region Methods

	protected override bool OnCheck()
	{
		Card card = m_card.value.Resolve();
		bool equipped = CheckId( card, Player.Instance.InventoryData.EquippedCards );
		// The reserve is searched only when the card is not equipped and m_checkReserve is on.
		if ( !equipped && m_checkReserve )
		{
			equipped = CheckId( card, Player.Instance.InventoryData.Reserve );
		}

		return equipped;
	}

	/// <summary>
	/// Matches on CardData.Id rather than object identity, so any card carrying the same data Id
	/// counts.
	/// </summary>
	private bool CheckId<T>( Card a_card, IEnumerable<T> a_cards ) where T : Card
	{
		return a_cards.Any( c => c.CardData.Id == a_card.CardData.Id );
	}

	public override string Validate()
	{
		string validate = base.Validate();

		// Flags a missing parameter, a blackboard parameter with no variable chosen, or a direct
		// link that resolves to nothing.
		if ( m_card == null || m_card.isNone || ( !m_card.useBlackboard && m_card.value.Resolve() == null ) )
		{
			validate += ( node == null ? string.Empty : "Node " + node.ID ) + ": '" + name + "' -> ConditionTaskHasEquipmentCard equipment card needs to be set!'";
		}
		return validate;
	}

	#endregion // Methods
}
