/*
 * Writes the spice agent's facing direction to a blackboard variable, derived from its local
 * rotation by Spice.GetDirection. Without a spice agent, the variable is unchanged.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Spice")]
[Name("Get Spice Heading")]
public class GetSpiceHeadingTask : BaseSpiceTask
{
	[SerializeField, HideInInspector]
	public BBParameter<Spice.Direction> m_target= new BBParameter<Spice.Direction>();

	#region ActionTask Messages
	protected override string info
	{
		get
		{
			return string.Format("Store {0} direction in {1}",agentInfo, m_target); 
		}
	}

	protected override void OnExecute () 
	{
		Spice spice = SpiceAgent;
		if (spice != null)
		{
			m_target.value = Spice.GetDirection(spice.transform.localRotation);
		}
		EndAction();
	}
	#endregion
}
