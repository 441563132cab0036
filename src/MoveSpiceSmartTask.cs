using System;
using System.Collections.Generic;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>
/// Moves the spice to a random orthogonal neighbour, preferring neighbours not in the undesirable
/// list.
/// </summary>
[Category("Spice")]
[Name("Move Spice (Smart)")]
public class MoveSpiceSmartTask : SpiceMoveTask
{
   protected override string info
   {
		get { return string.Format("Move Spice {0} (Smart)", agentInfo); }
	}

	// Methods
	public override MapLayoutSlot GetTargetSlot(Spice a_spice)
	{
		//Get map
		Map map = Map.Instance;

		//Species next to source spice that are potential movement targets
		List<Vector2> potentialSlots = new List<Vector2>();
		
		//Grab all slots in a list
		List<Vector2> validSlots = new List<Vector2>();
		// Returns null when no neighbour is on the map or every neighbour is blocked.
		AddValidSlotPosition(validSlots, map.MapLayout, a_spice.Slot.GridPosition + new Vector2(-1, 0));
		AddValidSlotPosition(validSlots, map.MapLayout, a_spice.Slot.GridPosition + new Vector2(0, -1));
		AddValidSlotPosition(validSlots, map.MapLayout, a_spice.Slot.GridPosition + new Vector2(1, 0));
		AddValidSlotPosition(validSlots, map.MapLayout, a_spice.Slot.GridPosition + new Vector2(0, 1));

		//If there are "desired slots", filter valid slots using that list
		List<Vector2> desiredSlots = new List<Vector2>();
		// Undesirable positions only narrow the choice. If every valid neighbour is undesirable,
		// one of them is still picked.
		for (int i = 0; i < validSlots.Count; i++)
		{
			AddDesiredPosition(desiredSlots, validSlots[i]);
		}

		//Only take the filtered list if there are valid filtered slots. Otherwise, use all valid slots
		if (desiredSlots.Count > 0)
		{
			potentialSlots = desiredSlots;
		}
		else if (validSlots.Count > 0)
		{
			potentialSlots = validSlots;
		}

		//If we have any potential move target added to the list
		if (potentialSlots.Count > 0)
		{
			//Grab a random position
			int randomPosition = UnityEngine.Random.Range(0, potentialSlots.Count);
			// The int Range excludes its max, so the index stays within the list.
			Vector2 selectedPos = potentialSlots[randomPosition];

			return map.MapLayout.GetSlot(selectedPos);
		}

		//Return nothing
		return null;
	}

	#region Private methods

	/// <summary>
	/// Off-map positions are skipped. A slot is rejected only when its top card shares a CardData
	/// id with a blocking card. Null blocking entries are logged and ignored, and an empty slot
	/// stays valid.
	/// </summary>
	private void AddValidSlotPosition(List<Vector2> a_validSlots, MapLayout a_mapLayout, Vector2 a_position)
	{
		//Make sure that the slot we landed on does not contain a card we want to avoid landing on
		MapLayoutSlot slot = a_mapLayout.GetSlot(a_position);

		if (slot != null)
		{
			// Blocking cards are checked when set directly or when bound to a blackboard variable.
			if (m_blockingCards.useBlackboard == false || m_blockingCards.isNone == false)
			{
				if (m_blockingCards.value != null)
				{
					for (int j = 0; j < m_blockingCards.value.Count; j++)
					{
						//If the card in the list we want to avoid is in the cursor's slot, we abandon this current slot and continue to the next one
						Card c = m_blockingCards.value[j] == null ? null : m_blockingCards.value[j].Resolve();
						if (c == null)
						{
							Debug.LogError((node == null ? string.Empty : "Node " + node.ID) + ": MoveSpiceTask m_blockingCards[" + j + "] is null!");
							continue;
						}

						//if there is no top card, we can move the spice here
						if (slot.TopCard == null)
						{
							break;
						}

						//If the top card is one of the cards to be avoided, get out of here. Otherwise, a valid slot is tabled
						if (c.CardData.Id == slot.TopCard.CardData.Id)
						{
							return;
						}
					}
				}
			}

			//Add slot to valid slots
			a_validSlots.Add(a_position);
		}
	}

	/// <summary>
	/// Positions are compared after rounding to ints. For example, (2.4, 3.6) matches (2, 4).
	/// </summary>
	private void AddDesiredPosition(List<Vector2> a_desiredSlots, Vector2 a_position)
	{
		//If we have undesirable positions, find and abandon undesirable slots
		if (m_undesirablePositions.value != null)
		{
			for (int i = 0; i < m_undesirablePositions.value.Count; i++)
			{
				//If we found an position already in our valid sool, abandon this candidate
				Vector2 undesirablePos = m_undesirablePositions.value[i];
				if (Mathf.RoundToInt(undesirablePos.x) == Mathf.RoundToInt(a_position.x) &&
					Mathf.RoundToInt(m_undesirablePositions.value[i].y) == Mathf.RoundToInt(a_position.y))
				{
					return;
				}
			}
		}

		//Get candidate
		a_desiredSlots.Add(a_position);
	}

	#endregion // Private methods

	// Overridden methods
	public override string Validate()
	{
		string error = base.Validate();

		if (m_blockingCards.useBlackboard == true && m_blockingCards.isNone == true)
		{
			error += '\n';
			error += (node == null ? string.Empty : "Node " + node.ID) + ": '" + name + "' -> m_blockingCards cannot be isNone!";
		}

		return error;
	}
}
