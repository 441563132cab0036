/*
 * Returns whether the Kallas fight action has snare targets, or false when it is unassigned.
 */
using Fentera;
using UnityEngine;

public class ConditionActionKallasHasSnareTargets : Condition
{
	[SerializeField] private ActionKallasBossFight m_action;

	public override bool Check()
	{
		if (ReferenceEquals(m_action, null))
		{
			return false;
		}

		return m_action.HasSnareTargets;
	}
}
