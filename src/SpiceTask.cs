/*
 * Spawns copies of the agent's spice prefab onto map slots, then ends at once. OnExecute picks a
 * reference slot in priority order: a grid position, a blackboard slot, or the slot whose top card
 * matches a starting card. If none of these applies, it keeps the map's last selected slot. Each
 * placement offset is added to that reference and passed to GetTargetSlot. Unless specific
 * placement is set, GetTargetSlot picks a random valid slot away from the reference instead of the
 * exact one.
 */
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
 
[Category("Spice")]
[Name("Create Spice (LEGACY)")]
public class SpiceTask : BaseSpiceTask
{
	/// <summary>
	/// Receives a link to the created spice. With several placements it ends up holding only the
	/// last one created.
	/// </summary>
	[SerializeField, HideInInspector]
	public BBParameter<SpiceLink> m_target = new BBParameter<SpiceLink>();
	
	/// <summary>
	/// Candidate slots whose path distance from the reference is at or below this are rejected
	/// during random selection. With 1, a slot at distance 1 is dropped and one at distance 2 is
	/// kept.
	/// </summary>
	[SerializeField, HideInInspector]
	public BBParameter<int> m_proximity = 1;

	[SerializeField, HideInInspector]
	public BBParameter<Spice.Direction> m_rotation = Spice.Direction.Up;

	[SerializeField, HideInInspector]
	public BBParameter<MapLayoutSlot> m_targetSlot;

	[SerializeField, HideInInspector]
	public BBParameter<CardLink> m_bbStartingCard;

	[SerializeField, HideInInspector]
	public bool m_useGridPosition;

	[SerializeField, HideInInspector]
	public BBParameter<Vector2> m_targetGridPosition = null;

	[SerializeField, HideInInspector]
	public bool m_specificPlacement = false;

	[SerializeField, HideInInspector]
	public BBParameter<List<Vector2>> m_spicePlacements = null;

	[SerializeField, HideInInspector]
	public BBParameter<bool> m_allowLastSelectedSlot = new BBParameter<bool>(false);

	public override IEnumerable<string> IconNames
	{
		get
		{
			yield return "meeple";
		}
	}


	 /// Provide a description to be shown in the task inspector.
	protected override string info {

		get {
			Spice spice = SpiceAgent;
			string description = "Spice slot with " + (spice != null ? spice.gameObject.name : "*SELECT SPICE*");
			description += "\n(store into " + m_target + ")";

			if (m_useGridPosition && !m_targetGridPosition.isNone)
			{
				description += "\n" + m_targetGridPosition.ToString();
			}

			return description;
		}
	}
		
	/// This is called once each time the task is enabled.
	protected override void OnExecute() {

		// Find slot to spawn spice at.
		Map map = Map.Instance;
		// This stays the reference if a grid position matches no slot holding cards.
		MapLayoutSlot targetSlot = map.LastSelectedSlot;

		if(m_useGridPosition)
		{
			if (m_targetGridPosition != null && !m_targetGridPosition.isNull)
			{
				Vector2 gridPosition = m_targetGridPosition.value;

				List<MapLayoutSlot> slots = map.MapLayout.Slots;
				for(int i = 0; i < slots.Count; ++ i)
				{
					MapLayoutSlot slot = slots[i];
					if(slot.Cards.Count > 0 && slots[i].IsAt(gridPosition))
					{
						targetSlot = slots[i];
						break;
					}
				}
			}
		}
		else if( m_targetSlot != null && m_targetSlot.value != null)
		{
			targetSlot = m_targetSlot.value;
		}
		else if(m_bbStartingCard != null && m_bbStartingCard.value != null)
		{
			var allSlots = map.MapLayout.Slots;
			for (int i = 0; i < allSlots.Count; i++)
			{
				var slot = allSlots[i];
				if (slot.Cards.Count > 0)
				{
					Card topCard = slot.TopCard;
					
					// Only top cards are compared, so a matching card lower in a stack is ignored.
					if(topCard == m_bbStartingCard.value.Resolve())
					{
						targetSlot = slot;
						break;
					}
				}
			}
		}
		
		// A single zero offset places one spice relative to the reference slot itself.
		List<Vector2> offsets = new List<Vector2>(1){Vector2.zero};
		if (m_spicePlacements != null && m_spicePlacements.value != null && m_spicePlacements.value.Count > 0)
		{
			offsets = m_spicePlacements.value;
		}

		Spice spice = SpiceAgent;
		for(int i = 0; i < offsets.Count; ++ i)
		{
			var offset = offsets[i];
			MapLayoutSlot slot = GetTargetSlot( targetSlot, offset );
			if (slot != null)
			{
				Spice placedSpice = Spice.Create(spice, slot);
				placedSpice.transform.localRotation = Spice.GetRotation(m_rotation.value);
				m_target.value = new SpiceLink(placedSpice);
			}
		}

		EndAction(true);
	}

	private MapLayoutSlot GetTargetSlot(MapLayoutSlot a_targetSlot, Vector2 offset)
	{
		Map map				 = Map.Instance;
		Vector2 gridPosition = a_targetSlot.GridPosition + offset;

		// Query for the valid slots.
		List<MapLayoutSlot> targetSlots = map.MapLayout.Slots.Where(s => CheckValidSlot(map,s)).ToList();

		// Get the slot at the grid position.
		MapLayoutSlot targetSlot = null;
		// The exact slot is searched only among valid slots. If it is the entry, empty, or a
		// disallowed last selected slot, targetSlot stays null and the proximity filtering below
		// is skipped.
		for (int i = 0; i < targetSlots.Count; ++i)
		{
			if (targetSlots[i].IsAt(gridPosition))
			{
				targetSlot = targetSlots[i];
				break;
			}
		}

		// Check if we should perform a complex selection.
		if (!m_specificPlacement)
		{
			// Check for slots without doodads and without encounters on them.
			List<MapLayoutSlot> desirableSlots = targetSlots.Where(s => !s.IsComplete && s.Spices.Count == 0).ToList();
			if (targetSlot != null)
			{
				// Walks backwards so RemoveAt does not skip the element after a removed one.
				for (int i = desirableSlots.Count - 1; i >= 0; --i)
				{
					MapLayoutSlot slot = desirableSlots[i];
					int distance = Map.Instance.FindActionablePath(targetSlot.SimplePathNode, slot.SimplePathNode).Distance;
					if (distance <= m_proximity)
					{
						desirableSlots.RemoveAt(i);
					}
				}
			}
			if (desirableSlots.Count > 0)
			{
				return desirableSlots[UnityEngine.Random.Range(0, desirableSlots.Count)];
			}

			// If none exists, check for slots without doodads but also options on them.
			desirableSlots = targetSlots.Where(s => s.Spices.Count == 0).ToList();
			// This second pass drops the IsComplete condition but applies the same proximity
			// filter.
			if (targetSlot != null)
			{
				for (int i = desirableSlots.Count - 1; i >= 0; --i)
				{
					MapLayoutSlot slot = desirableSlots[i];
					int distance = Map.Instance.FindActionablePath(targetSlot.SimplePathNode, slot.SimplePathNode).Distance;
					if (distance <= m_proximity)
					{
						desirableSlots.RemoveAt(i);
					}
				}
			}
			if (desirableSlots.Count > 0)
			{
				return desirableSlots[UnityEngine.Random.Range(0, desirableSlots.Count)];
			}

			// If all else fails, randomly select an early slot to spawn the doodad on top of!
			return targetSlots.ElementAt(UnityEngine.Random.Range(0, targetSlots.Count));
		}
		else
		{
			// Complete operation by returning found slot.
			return targetSlot;
		}
	}

	/// <summary>
	/// A slot is valid only if it holds a card, is not the layout entry, and is not the last
	/// selected slot unless that is allowed.
	/// </summary>
	private bool CheckValidSlot(Map a_map, MapLayoutSlot a_slot)
	{
		if (a_slot.Cards.Count <= 0)
		{
			return false;
		}

		if (a_slot == a_map.MapLayout.Entry)
		{
			return false;
		}

		if (a_slot == a_map.LastSelectedSlot && !m_allowLastSelectedSlot.value)
		{
			return false;
		}

		return true;
	}

	public override string Validate()
	{
		string result = base.Validate();

		Spice spice = SpiceAgent;
		if (spice != null)
		{
			EffectController[] effect = spice.GetComponentsInChildren<EffectController>(true);
			if (effect.Length > 0)
			{
				// When any child EffectController exists, inactive ones included, this message
				// replaces the base result instead of being appended to it.
				return (node == null ? string.Empty : "Node " + node.ID) + ": '" + this.name + "' -> SpiceTask's spice prefab (" + spice + ") contains EffectControllers! Replace SFX with AmbientController and remove ParticleEffectController.'";
			}
		}

		return result;
	}
}
