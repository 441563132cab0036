/*
 * Gives a fixed blackboard slot as the spice's destination, regardless of where the spice
 * currently is; the info line names the agent and that slot.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Spice")]
[Name("Move Spice (Slot)")]
public class MoveSpiceSlotTask : SpiceMoveTask
{
	[SerializeField, HideInInspector]
	public BBParameter<MapLayoutSlot> m_targetSlot = new BBParameter<MapLayoutSlot>();

	protected override string info
	{
		get
		{
			return string.Format("Move Spice {0} to {1}", agentInfo, m_targetSlot);
		}
	}

	public override MapLayoutSlot GetTargetSlot(Spice a_spice)
	{
		return m_targetSlot.value;
	}
}
