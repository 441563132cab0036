using System;
using System.Collections.Generic;
using System.Linq;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;
using Slot = MapLayoutSlot;

[Name("Move Spice (LEGACY)")]
[Category("Map")]
public class MoveSpiceTask : ActionTask, ITaskHolderProxy
{
	// Structures
	private struct SpiceMoveData
	{
		public Vector2 GridPosition;
		public Spice Spice;
	}

	// Attributes
	[SerializeField, HideInInspector]
	public bool m_smartMove = false;
	[SerializeField, HideInInspector]
	public BBParameter<Vector2> m_direction;
	[SerializeField, HideInInspector]
	public BBParameter<Vector2> m_position;
	[SerializeField, HideInInspector]
	public bool m_checkPositionX;
	[SerializeField, HideInInspector]
	public bool m_checkPositionY;
	[SerializeField, HideInInspector]
	public bool m_inverseCheckPosition = false;
	[SerializeField, HideInInspector]
	public bool m_setRotation;
	[SerializeField, HideInInspector]
	public SpiceLink m_spicePrefab = new SpiceLink();
	[SerializeField, HideInInspector]
	public BBParameter<Spice.Direction> m_rotation = Spice.Direction.Up;
	[SerializeField, HideInInspector]
	public BBParameter<bool> m_useHeadingAsRotation = false;
	[SerializeField, HideInInspector]
	public BBParameter<List<CardLink>> m_blockingCards;
	[SerializeField, HideInInspector]
	public BBParameter<List<Vector2>> m_undesirablePositions = new BBParameter<List<Vector2>>();

	// Fields
	private List<Spice> m_spicesToMove = new List<Spice>();

	// Properties
	protected override string info
	{
		// Editor summary. Unset fields show a "*SELECT ...*" placeholder instead of failing.
		get
		{
			Spice spicePrefab = m_spicePrefab.Resolve();
			string info = string.Empty;

			if (m_smartMove)
			{
				info += "Smart move all spice";
			}
			else
			{
				info += "Move all spice " + (m_direction == null ? "*SELECT DIRECTION*" : m_direction.value.ToString());
			}

			info += '\n' + (spicePrefab == null ? "*SELECT SPICE*" : spicePrefab.ToString());

			// When both axes are checked, the whole vector is shown. A single axis shows only its
			// coordinate, or ".X"/".Y" after a blackboard name.
			if (m_checkPositionX && m_checkPositionY)
			{
				info += "\n<b>" + (m_inverseCheckPosition ? "NOT " : string.Empty) + "in position </b>" + (m_position.isNone ? "<b>*SELECT VECTOR2*</b>" : m_position.ToString());
			}
			else if (m_checkPositionX)
			{
				info += "\n<b>" + (m_inverseCheckPosition ? "NOT " : string.Empty) + "in column </b>";

				if (m_position.isNone)
				{
					info += "<b>*SELECT VECTOR2*</b>";
				}
				else
				{
					if (!m_position.useBlackboard)
					{
						info += "<b>" + m_position.value.x + "</b>";
					}
					else
					{
						info += m_position + "<b>.X</b>";
					}
				}
			}
			else if (m_checkPositionY)
			{
				info += "\n<b>" + (m_inverseCheckPosition ? "NOT " : string.Empty) + "in row </b>";

				if (m_position.isNone)
				{
					info += "<b>*SELECT VECTOR2*</b>";
				}
				else
				{
					if (!m_position.useBlackboard)
					{
						info += "<b>" + m_position.value.y + "</b>";
					}
					else
					{
						info += m_position + "<b>.Y</b>";
					}
				}
			}

			return info;
		}
	}

	// Methods
	protected override void OnExecute()
	{
		//Get map
		Map map = Map.Instance;

		//Get a list of all slots
		List<Slot> slots = map.MapLayout.Slots;

		//List of data containing spices that do meet our conditions
		List<SpiceMoveData> spicesToMove = new List<SpiceMoveData>();

		//Grab the prefab, for we want to compare it to the actual instance in the cursor slot
		Spice spicePrefab = m_spicePrefab.Resolve();

		//See if any slot matches our conditions
		for (int i = 0; i < slots.Count; i++)
		{
			Slot slot = slots[i];

            //if we want a specific position (or axis only), make sure to skip slots that we don't care about
            if( m_position.isNone == false )
            {
                // A normal check keeps a slot only if it matches every checked axis. If neither
                // axis is checked, nothing is filtered.
                if (m_inverseCheckPosition == false)
                {
                    if ((m_checkPositionX && !slot.InColumn(m_position.value.x)) || (m_checkPositionY && !slot.InRow(m_position.value.y)))
                    {
                        continue;
                    }
                }
                else if (m_checkPositionX && m_checkPositionY)
                {
                    // An inverse check on both axes skips only the exact cell, so the rest of that
                    // row and column still move.
                    if (slot.InColumn(m_position.value.x) && slot.InRow(m_position.value.y))
                    {
                        continue;
                    }
                }
                else if((m_checkPositionX && slot.InColumn(m_position.value.x)) || (m_checkPositionY && slot.InRow(m_position.value.y)))
                {
                    // An inverse check on one axis skips the whole column or row.
                    continue;
                }
            }

            //if we have spice on the slot we want to check, see if we meet the condition
            if (slot.Spices.Count > 0)
			{
				bool spiceMoving = false;
				List<Vector2> selectedPositions = null;

				//Smart move must take position into consideration
				if (m_smartMove)
				{
					//Grab all slots in a list
					List<Vector2> validSlots = new List<Vector2>();
					// Only the four orthogonal neighbours are candidates, never diagonals.
					AddValidSlotPosition(validSlots, map.MapLayout, slot.GridPosition + new Vector2(-1, 0));
					AddValidSlotPosition(validSlots, map.MapLayout, slot.GridPosition + new Vector2(0, -1));
					AddValidSlotPosition(validSlots, map.MapLayout, slot.GridPosition + new Vector2(1, 0));
					AddValidSlotPosition(validSlots, map.MapLayout, slot.GridPosition + new Vector2(0, 1));

					//If there are "desired slots", filter valid slots using that list
					List<Vector2> desiredSlots = new List<Vector2>();
					// Undesirable positions only narrow the choice. If all neighbours are
					// undesirable, the plain valid list is used instead.
					foreach (Vector2 validSlot in validSlots)
					{
						AddDesiredPosition(desiredSlots, validSlot);
					}

					//Only take the filtered list if there are valid filtered slots. Otherwise, use all valid slots
					if (desiredSlots.Count > 0)
					{
						spiceMoving = true;
						selectedPositions = desiredSlots;
					}
					else if (validSlots.Count > 0)
					{
						spiceMoving = true;
						selectedPositions = validSlots;
					}


					//Apply that movement to all spice of same type in current slot
					if (spiceMoving == true)
					{
						// Only spices with the prefab's Id move. Other spices in the slot stay
						// put.
						List<Spice> currentSpices = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(slot.Spices, (Spice s) => s.Id == spicePrefab.Id));

						//Calculate a new random position for each spices using the valid slots
						List<Vector2> shuffledValidSlot = new List<Vector2>();
						// Destinations are drawn without replacement and the pool refills when
						// empty, so spread is even. With 3 slots and 5 spices, the first 3 spices
						// get distinct slots, then 2 more distinct slots from the refilled pool.
						for (int j = 0; j < currentSpices.Count; j++)
						{
							//If every position has been used, refill the list with the selected positions
							if (shuffledValidSlot.Count == 0)
							{
								shuffledValidSlot.AddRange(selectedPositions);
							}

							//Grab a random position
							int randomPosition = UnityEngine.Random.Range(0, shuffledValidSlot.Count);

							//Insert data into move data container
							spicesToMove.Add(new SpiceMoveData
															{
																GridPosition = shuffledValidSlot[randomPosition],
																Spice = currentSpices[j],
															});

							//Take it off the list
							shuffledValidSlot.RemoveAt(randomPosition);
						}
					}
				}
				else
				{
					spiceMoving = true;

					//Apply that movement to all spice of same type in current slot
					List<Spice> currentSpices = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(slot.Spices, (Spice s) => s.Id == spicePrefab.Id));
					for (int j = 0; j < currentSpices.Count; j++)
					{
						spicesToMove.Add(new SpiceMoveData
														{
															GridPosition = slot.GridPosition + m_direction,
															Spice = currentSpices[j],
														});
					}
				}
			}
		}

		// Detach listeners from any earlier run first, so the pending count starts at zero.
		ClearSpiceCallbacks();

		//If there is at least one spice that is moving, move all spices of the same type in the same slot
		for (int i = 0; i < spicesToMove.Count; i++)
		{
			Spice spice = spicesToMove[i].Spice;

			//Make sure there is a slot at the destination
			Slot destinationSlot = map.MapLayout.GetSlot(spicesToMove[i].GridPosition);
			// A destination outside the layout destroys the spice instead. It is not added as a
			// listener, so it never delays EndAction.
			if(destinationSlot != null)
			{
				//We are now listening to the spice
				m_spicesToMove.Add(spice);
				// Subscribing before MoveTo means a completion raised during MoveTo is not missed.
				spice.OnSpiceMoved += OnSpiceMoved;

				//Give spice position (and maybe, rotation too)
				Quaternion rotation = spice.transform.rotation;
				if (m_setRotation == true)
				{
					if (m_useHeadingAsRotation.value)
					{
						//Give the sprite a rotation according to the spice's slot. That will help him knowing when to slide and where
						Vector3 lookDir = (spice.Slot.transform.position - destinationSlot.transform.position);
						// lookDir points from the destination back to the current slot. The 180°
						// yaw turns the result to face the destination.
						rotation = Quaternion.LookRotation(lookDir) * Quaternion.Euler(0.0f, -180.0f, 0.0f);
					}
					else
					{
						// An unset rotation parameter falls back to Up.
						rotation = Spice.GetRotation(m_rotation.isNone ? Spice.Direction.Up : m_rotation.value);
					}
				}
				spice.MoveTo(destinationSlot, rotation);
			}
			else
			{
				spice.Destroy("spice_destroyed");
			}
		}

		//If nothing has been added to our list of listeners, just get out
		if (m_spicesToMove.Count == 0)
		{
			EndAction(true);
		}
	}

	/// <summary>
	/// A position qualifies only if a slot exists there and holds at least one card. Its top card
	/// must also not be a blocking card.
	/// </summary>
	private void AddValidSlotPosition(List<Vector2> a_validSlots, MapLayout a_mapLayout, Vector2 a_position)
	{
		//Make sure that the slot we landed on can actually move spices
		MapLayoutSlot mapLayoutSlot = a_mapLayout.GetSlot(a_position);
		if (mapLayoutSlot != null && mapLayoutSlot.Cards.Count > 0)
		{
			//Make sure that the slot we landed on does not contain a card we want to avoid landing on
			if (m_blockingCards.useBlackboard == false || m_blockingCards.isNone == false)
			{
				if (m_blockingCards.value != null)
				{
					for (int j = 0; j < m_blockingCards.value.Count; j++)
					{
						//If the card in the list we want to avoid is in the cursor's slot, we abandon this current slot and continue to the next one
						Card c = m_blockingCards.value[j] == null ? null : m_blockingCards.value[j].Resolve();
						// Unresolvable entries are logged and ignored, so they never block a slot.
						if (c == null)
						{
							Debug.LogError((node == null ? string.Empty : "Node " + node.ID) + ": MoveSpiceTask m_blockingCards[" + j + "] is null!");
							continue;
						}

						//if there is no top card, we can move the spice here
						if (mapLayoutSlot.TopCard == null)
						{
							return;
						}

						//If the top card is one of the cards to be avoided, get out of here. Otherwise, a valid slot is tabled
						if (c.CardData.Id == mapLayoutSlot.TopCard.CardData.Id)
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
	/// Coordinates are compared after rounding. An undesirable (2.4, 3) and a candidate (1.6, 3)
	/// both round to (2, 3), so the candidate is rejected.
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

	private void OnSpiceMoved(Spice a_spice, Slot a_slot)
	{
		// Each spice is unsubscribed as it arrives, so a later event from it cannot count twice.
		a_spice.OnSpiceMoved -= OnSpiceMoved;
		m_spicesToMove.Remove(a_spice);

		//If all spices have moved, we end the action
		if (m_spicesToMove.Count <= 0)
		{
			EndAction(true);
		}
	}

	/// <summary>
	/// Safe to call repeatedly. It leaves the list empty and no handler attached.
	/// </summary>
	private void ClearSpiceCallbacks()
	{
		//Stop potential pending callback
		if (m_spicesToMove != null && m_spicesToMove.Count > 0)
		{
			foreach (Spice spice in m_spicesToMove)
			{
				spice.OnSpiceMoved -= OnSpiceMoved;
			}
		}

		m_spicesToMove.Clear();
	}

	protected override void OnStop()
	{
		// Detaching first stops a late move event from calling EndAction after the task was
		// stopped.
		ClearSpiceCallbacks();
		base.OnStop();
	}

	public override string Validate()
	{
		// Problems are appended to the base result. The newline separator is only added before the
		// blocking-card message.
		string error = base.Validate();

		Spice spice = m_spicePrefab.Resolve();
		if (spice != null)
		{
			EffectController[] effectControllers = spice.GetComponentsInChildren<EffectController>(true);
			if (effectControllers.Length > 0)
            {
				error += (node == null ? string.Empty : "Node " + node.ID) + ": '" + name + "' -> MoveSpiceTask's spice prefab (" + spice + ") contains EffectControllers! Replace SFX with AmbientController and remove ParticleEffectController.'";
			}
		}

		if (m_smartMove == true && m_blockingCards.useBlackboard == true && m_blockingCards.isNone == true)
		{
			error += '\n';
			error += (node == null ? string.Empty : "Node " + node.ID) + ": '" + name + "' -> m_blockingCards cannot be isNone!";
		}

		return error;
	}

	/// <summary>
	/// Yields nothing when the prefab does not resolve.
	/// </summary>
	public IEnumerable<ITaskHolder> GetTaskHolders()
	{
		Spice spicePrefab = m_spicePrefab.Resolve();
		if (spicePrefab != null)
		{
			yield return spicePrefab;
		}

		yield break;
	}

	public IEnumerable<ITaskHolderProxy> GetTaskHolderProxies()
	{
		Spice spicePrefab = m_spicePrefab.Resolve();
		if (spicePrefab != null)
		{
			yield return spicePrefab;
		}

		yield break;
	}
}
