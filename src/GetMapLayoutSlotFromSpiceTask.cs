/*
 * Stores the slot that holds the agent spice in a blackboard MapLayoutSlot; the editor summary
 * names the source and the target.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Spice")]
[Name("Get MapLayoutSlot from Spice")]
public class GetMapLayoutSlotFromSpiceTask : BaseSpiceTask
{
	[SerializeField, HideInInspector]
	public BBParameter<MapLayoutSlot> m_target = new BBParameter<MapLayoutSlot>();

	protected override string info
	{
		get
		{
			return string.Format("Get MapLayoutSlot from {0} and store in {1}", agentInfo, m_target);
		}
	}

	protected override void OnExecute()
	{
		Spice spice = SpiceAgent;
		m_target.value = spice.Slot;
		EndAction();
	}
}
