/*
 * Picks a spice's destination by offsetting its slot's grid position by a blackboard direction.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Spice")]
[Name("Move Spice (Direction)")]
public class MoveSpiceDirectionTask : SpiceMoveTask
{
	[SerializeField, HideInInspector]
	public BBParameter<Vector2> m_direction = new BBParameter<Vector2>();

	protected override string info
	{
		get
		{
			return string.Format("Move Spice {0} {1}", agentInfo, m_direction);
		}
	}

	public override MapLayoutSlot GetTargetSlot(Spice a_spice)
	{
		Vector2 gridPosition = a_spice.Slot.GridPosition + m_direction;
		// An offset of (1,0) from grid (2,3) looks up slot (3,3).
		return Map.Instance.MapLayout.GetSlot(gridPosition);
	}
}
