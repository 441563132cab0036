using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
 
/// <summary>
/// Moves the agent spice one grid step toward the target slot along m_axis. If that fails and
/// approach is allowed, it tries the perpendicular axis. If no step is possible, the action ends at
/// once.
/// </summary>
[Category("Map")]
[Name("Move Spice (Intercept on Axis)")]
public class SpiceMoveInterceptAxisTask : BaseSpiceTask
{
	public enum AxisType
	{
		X,
		Y
	};


	[SerializeField, HideInInspector]
	public BBParameter<MapLayoutSlot> m_targetSlot = new BBParameter<MapLayoutSlot>();

	[SerializeField, HideInInspector]
	public BBParameter<AxisType> m_axis = new BBParameter<AxisType>();

	[SerializeField, HideInInspector]
	public BBParameter<bool> m_allowApproach = new BBParameter<bool>();

	// P R I V A T E   P R O P E R T I E S   &   V A R I A B L E S -----------------------------------

	private AxisType ApproachAxis
	{
		// The approach axis is always the one perpendicular to m_axis, so an approach step covers
		// the offset that the intercept step ignores.
		get
		{
			switch (m_axis.value)
			{
				case AxisType.X: return AxisType.Y;
				case AxisType.Y: return AxisType.X;
				default: throw new ArgumentOutOfRangeException();
			}
		}
	}

	//  O V E R R I D E   M E T H O D S  -----------------------------------------------------------

	protected override void OnExecute()
	{
		MapLayoutSlot targetSlot = null;
		Spice spice = SpiceAgent;

		// Determine target slot.
		if (spice != null)
		{
			targetSlot = GetNextSlot(spice.Slot, m_targetSlot.value);
		}

		// Move spice.
		if (targetSlot != null)
		{
			// Calculate rotation (heading is opposite direction).
			Vector3 heading = spice.Slot.transform.position - targetSlot.transform.position;
			// The heading points from the target back to the spice, so the added 180 degree yaw
			// turns the spice to face the target.
			Quaternion rotation = Quaternion.LookRotation(heading) * Quaternion.Euler(0.0f, -180.0f, 0.0f);

			// Subscribed before MoveTo so the handler is in place even if the move reports
			// completion before MoveTo returns.
			spice.OnSpiceMoved += OnMoveComplete;
			spice.MoveTo(targetSlot, rotation);
		}
		else
		{
			// No spice or no reachable slot. The null spice skips the unsubscribe and the action
			// simply ends.
			OnMoveComplete(null, null);
		}
	}


	// P R I V A T E   M E T H O D S ------------------------------------------------------------

	private MapLayoutSlot GetNextSlot(MapLayoutSlot a_from, MapLayoutSlot a_target)
	{
		// Try intercept.
		MapLayoutSlot slot = GetInterceptSlot(a_from, a_target);

		// Try approach.
		if (slot == null && m_allowApproach.value)
		{
			slot = GetApproachSlot(a_from, a_target);
		}

		// Return result.
		return slot;
	}

	private MapLayoutSlot GetInterceptSlot(MapLayoutSlot a_from, MapLayoutSlot a_target)
	{
		// Determine direction.
		Vector2 direction = GetDirection(a_from, a_target, m_axis.value);

		// Try get slot.
		return GetSlot(a_from, direction);
	}

	private MapLayoutSlot GetApproachSlot(MapLayoutSlot a_from, MapLayoutSlot a_target)
	{
		// Determine direction.
		Vector2 direction = GetDirection(a_from, a_target, ApproachAxis);

		// Try get slot.
		return GetSlot(a_from, direction);
	}

	/// <summary>
	/// Returns the neighbouring slot only when the direction is non-zero, the slot has a top card,
	/// and a successful, non-empty path reaches it. Otherwise it returns null.
	/// </summary>
	private MapLayoutSlot GetSlot(MapLayoutSlot a_from, Vector2 a_direction)
	{
		// Check direction.
		if (a_direction.sqrMagnitude != 0)
		{
			// Determine target.
			Vector2 target = a_from.GridPosition + a_direction;

			// Try get next slot.
			MapLayoutSlot slot = Map.Instance.MapLayout.GetSlot(target);
			if ((slot != null) && (slot.TopCard != null))
			{
				// Get path.
				SimplePath.SearchData data = new SimplePath.SearchData{ Origin = a_from.SimplePathNode, Target = slot.SimplePathNode };
				SimplePath path = Map.Instance.PathFinder.FindPath(data);
				if (path != null && path.Nodes.Count > 0 && path.Successful)
				{
					// Reassign.
					return slot;
				}
			}
		}
		
		// Return failure.
		return null;
	}

	/// <summary>
	/// Zeroes the off-axis component and normalises the rest. For example, from (1,1) to (4,3) on X
	/// gives (3,0), which becomes (1,0), one cell. Equal positions give zero, which GetSlot
	/// rejects.
	/// </summary>
	private Vector2 GetDirection(MapLayoutSlot a_from, MapLayoutSlot a_to, AxisType a_axis)
	{
		// Get direction to target.
		Vector2 direction = a_to.GridPosition - a_from.GridPosition;

		// Get axis.
		switch (a_axis)
		{
			case AxisType.X:
				direction.y = 0.0f;
				break;
			case AxisType.Y:
				direction.x = 0.0f;
				break;
		}

		// Return normalised direction.
		return direction.normalized;
	}

	private void OnMoveComplete(Spice a_spice, MapLayoutSlot a_slot)
	{
		// Clear callbacks.
		if (a_spice != null)
		{
			// Unsubscribing stops a later move of the same spice from ending this action again.
			a_spice.OnSpiceMoved -= OnMoveComplete;
		}

		// Callback.
		EndAction();
	}
}
