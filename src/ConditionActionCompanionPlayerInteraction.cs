/*
 * Returns the referenced companion action's AbilityReady, or false when the action is unassigned.
 */
using Fentera;
using UnityEngine;

public class ConditionActionCompanionPlayerInteraction : Condition
{
	[SerializeField] private ActionCompanionPlayerInteraction m_action;

	public override bool Check()
	{
		if (m_action == null)
		{
			return false;
		}

		return m_action.AbilityReady;
	}
}
