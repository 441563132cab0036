/*
 * Stores the grid position of the slot that holds the agent spice in a blackboard Vector2; the
 * editor summary names the source and the target.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Spice")]
[Name("Get Position from Spice")]
public class GetGridPositionFromSpiceTask : BaseSpiceTask
{
	[SerializeField, HideInInspector]
	public BBParameter<Vector2> m_target = new BBParameter<Vector2>();

	protected override string info
	{
		get
		{
			return string.Format("Get Position from {0} and store in {1}", agentInfo, m_target);
		}
	}

	protected override void OnExecute()
	{
		Spice spice = SpiceAgent;
		m_target.value = spice.Slot.GridPosition;
		EndAction();
	}
}
