using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>
/// Base for tasks that move the agent spice to the slot chosen by GetTargetSlot. The action ends
/// once every tracked spice has reported its move.
/// </summary>
public abstract class SpiceMoveTask : BaseSpiceTask
{
    [SerializeField, HideInInspector]
    public BBParameter<List<UnityEngine.Vector2>> m_undesirablePositions = new BBParameter<List<UnityEngine.Vector2>>();


    [SerializeField, HideInInspector]
    public BBParameter<bool> m_destroyOnFail = new BBParameter<bool>();

    [HideInInspector]
    public bool m_setRotation = false;

    [SerializeField, HideInInspector]
    public BBParameter<Spice.Direction> m_rotation = Spice.Direction.Up;

	[SerializeField, HideInInspector]
	public BBParameter<bool> m_useHeadingAsRotation = false;

    [SerializeField, HideInInspector]
    public BBParameter<List<CardLink>> m_blockingCards;
    
	//  A B S T R A C T   M E T H O D S  ===============================================================================

	public abstract MapLayoutSlot GetTargetSlot(Spice a_spice);

	// =================================================================================================================
	// P R I V A T E   M E M B E R S

	private List<Spice> m_spicesToMove = new List<Spice>();

	// =================================================================================================================
	// O V E R R I D E   M E T H O D S

	protected override void OnExecute()
	{
		Spice spice = SpiceAgent;
		// Drops handlers left from a previous run, so a stale OnSpiceMoved cannot end this
		// execution.
		ClearSpiceCallbacks();

		// Determine target.
		MapLayoutSlot target = GetTargetSlot(spice);
		if (target != null)
		{
			// Begin move.
			m_spicesToMove.Add(spice);
			spice.OnSpiceMoved += OnSpiceMoved;

			// Determine rotation.
			Quaternion rotation = spice.transform.rotation;
			if (m_setRotation)
			{
				if (m_useHeadingAsRotation.value)
				{
					Vector3 heading = spice.Slot.transform.position - target.transform.position;
					rotation = Quaternion.LookRotation(heading) * Quaternion.Euler(0.0f, -180.0f, 0.0f);
				}
				else
				{
					// An unset m_rotation (isNone) passes Direction.None rather than its stored
					// value.
					rotation = Spice.GetRotation(m_rotation.isNone ? Spice.Direction.None : m_rotation.value);
				}
			}

			// Move.
			spice.MoveTo(target, rotation);
		}
		else if (m_destroyOnFail.value)
		{
			// With no target, the spice is never tracked, so the list stays empty and the action
			// ends below.
			spice.Destroy("spice_destroyed");
		}

		// Check if task is complete.
		if (m_spicesToMove.Count == 0)
		{
			// Only reached when no move began. A started move ends the action from OnSpiceMoved
			// instead.
			EndAction(true);
		}
	}

	private void OnSpiceMoved(Spice a_spice, MapLayoutSlot a_slot)
	{
		// Clear callbacks.
		a_spice.OnSpiceMoved -= OnSpiceMoved;

		// Try complete task.
		m_spicesToMove.Remove(a_spice);
		if (m_spicesToMove.Count <= 0)
		{
			EndAction(true);
		}
	}

	// =================================================================================================================
	// P R I V A T E   M E T H O D S

	private void ClearSpiceCallbacks()
	{
		// Check spice.
		if (m_spicesToMove != null && m_spicesToMove.Count > 0)
		{
			// Clear callbacks.
			foreach (Spice spice in m_spicesToMove)
			{
				spice.OnSpiceMoved -= OnSpiceMoved;
			}
		}

		// Clear list.
		m_spicesToMove.Clear();
	}

	protected override void OnStop()
	{
		// Unsubscribing here keeps a move that finishes after the stop from calling EndAction.
		ClearSpiceCallbacks();
		base.OnStop();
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
				// The warning is appended to the base text when the spice prefab holds any
				// EffectController, including ones on inactive children.
				result += (node == null ? string.Empty : "Node " + node.ID) + ": '" + this.name + "' -> MoveSpiceTask's spice prefab (" + spice + ") contains EffectControllers! Replace SFX with AmbientController and remove ParticleEffectController.'";
			}
		}

		return result;
	}
}
