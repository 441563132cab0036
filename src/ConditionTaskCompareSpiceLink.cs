/*
 * Tests whether the spice resolved from the agent's SpiceLink is the same object as the one
 * resolved from m_compareTo.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category( "Spice" )]
[Name( "Compare Spice" )]
public class ConditionTaskCompareSpiceLink : ConditionTask<SpiceLink>
{
	#region Variables

	[HideInInspector]
	[SerializeField]
	public BBParameter<SpiceLink> m_compareTo = new BBParameter<SpiceLink>();

	#endregion // Variables

	#region Properties

	protected override string info
	{
		get
		{
			return agentInfo + " == " + m_compareTo;
		}
	}

	#endregion // Properties

	#region Methods

	protected override bool OnCheck()
	{
		Spice agentSpice = agentObject.Resolve();
		// When no comparison value is set, the check passes only if the agent's link also resolves
		// to null.
		if ( m_compareTo == null || m_compareTo.isNone || m_compareTo.isNull )
		{
			return agentSpice == null;
		}

		return agentSpice == m_compareTo.value.Resolve();
	}

	#endregion // Methods
}
