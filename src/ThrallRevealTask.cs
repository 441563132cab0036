using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks a new spice back along the agent's path from its last node toward its start. Each
/// unrevealed encounter slot it lands on is revealed and counted, and the spice is destroyed at the
/// end.
/// </summary>
[Category("Companions")]
[Name("Thrall Reveal")]
public class ThrallRevealTask : ActionTask<SimplePathAgent>
{
	// O V E R R I D E   M E T H O D S ==========================================

	protected override string info
	{
		get
		{
			return string.Format("Thrall Reveal using {0}", agentInfo);
		}
	}

	protected override void OnExecute()
	{
		// Reset number of revealed slots.
		m_numRevealedSlots.value = 0;

		// Check to see if we have a path.
		m_path = GetPath();
		// If fewer than two nodes remain after trimming, nothing is followed and the action ends
		// at once.
		if (!BeginMovement())
		{
			Complete();
		}
	}
	// D A T A  ===============================================================

	[SerializeField, HideInInspector]
	public BBParameter<SpiceLink> m_spicePrefab = new BBParameter<SpiceLink>();

	[SerializeField, HideInInspector]
	public BBParameter<int> m_numRevealedSlots = new BBParameter<int>();

	private Spice          m_spice;
	private SimplePath     m_path;
	private int            m_moveIndex;

	private bool BeginMovement()
	{
		if (m_path != null)
		{
			// Check to see if we need to ditch the first few slots.
			while (m_path.Nodes.Count > 0)
			{
				// Leading slots whose top card is an already revealed encounter are dropped, so
				// the walk ends at the first unrevealed slot.
				MapLayoutSlot slot = m_path.Nodes[0].GetComponent<MapLayoutSlot>();
				EncounterCard firstCard = slot.TopCard as EncounterCard;

				if (firstCard != null && firstCard.Revealed)
				{
					m_path.Nodes.RemoveAt(0);
				}
				else
				{
					break;
				}
			}

			// Check if we have something to follow!
			if (m_path.Nodes.Count > 1)
			{
				// Start at the end, and work our way backwards.
				m_moveIndex = m_path.Nodes.Count - 1;

				// Create spice at final slot.
				m_spice = CreateSpice(m_spicePrefab.value.Resolve());
				MoveNext();
				return true;
			}
		}

		return false;
	}

	private SimplePath GetPath()
	{
		if (agentObject == null)
		{
			return null;
		}

		return agentObject.Get();
	}

	private Spice CreateSpice(Spice a_prefab)
	{
		// Create spice.  Place LAST in the agent (which is the slot we want to leave).
		Spice spice = Spice.Create(a_prefab, m_path.Nodes[m_path.Nodes.Count - 1].GetComponent<MapLayoutSlot>());

		// Determine rotation.
		Vector2 dir = spice.Slot.GridPosition - m_path.Nodes[m_path.Nodes.Count - 1].GridPosition;
		Quaternion rotation = Quaternion.LookRotation(new Vector3(dir.x, 0.0f, -dir.y)) * Quaternion.Euler(0.0f, -180.0f, 0.0f);
		spice.transform.localRotation = rotation;

		return spice;
	}

	private void MoveNext()
	{
		// Move spice.
		if (m_moveIndex >= 0)
		{
			// Get slot to move to.
			MapLayoutSlot slot = m_path.Nodes[m_moveIndex].GetComponent<MapLayoutSlot>();

			// Determine rotation.
			Vector2 dir = m_spice.Slot.GridPosition - slot.GridPosition;
			// Grid y is mapped to world -z, and the 180 degree yaw turns the spice away from dir
			// so it faces the destination.
			Quaternion rotation = Quaternion.LookRotation(new Vector3(dir.x, 0.0f, -dir.y)) * Quaternion.Euler(0.0f, -180.0f, 0.0f);

			// The first call targets the last node, where the spice was just created.
			m_spice.OnSpiceMoved += OnSpiceMoved;
			m_spice.MoveTo(slot, rotation);
		}
		else
		{
			Complete();
		}
	}

	private void OnSpiceMoved(Spice a_spice, MapLayoutSlot a_slot)
	{
		// Index -1 means the first node has been reached, so the next MoveNext completes the task.
		m_moveIndex--;
		a_spice.OnSpiceMoved -= OnSpiceMoved;

		EncounterCard topCard = a_spice.Slot.TopCard as EncounterCard;
		if (topCard != null && !topCard.Revealed)
		{
			m_numRevealedSlots.value++;
			// The next move waits for the reveal to finish, through OnRevealComplete.
			UI2D.Instance.RevealMapLayoutSlots.Reveal(new MapLayoutSlot[] { a_spice.Slot }, false, true, OnRevealComplete);
		}
		else
		{
			MoveNext();
		}
	}

	private void OnRevealComplete(IEnumerable<Card> a_revealedCards)
	{
		MoveNext();
	}

	private void Complete()
	{
		// Destroy thrall.
		if (m_spice != null)
		{
			m_spice.Destroy("spice_destroyed");
		}

		// Cleanup.
		m_spice         = null;
		m_path			= null;
		// Reset so the next execution starts from a clean state.
		m_moveIndex		= 0;

		// Callback.
		EndAction();
	}
}
