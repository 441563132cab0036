/*
 * Passes both the check and its cost to the referenced action when it implements IActionCondition.
 * Otherwise Check returns false and the cost falls back to the base value of 1.
 */
using Fentera;
using UnityEngine;

public class ConditionAction : Condition
{
	[SerializeField] private Fentera.Action m_actionInstance;

	public override int CheckCost
	{
		get
		{
			IActionCondition actionCondition = m_actionInstance as IActionCondition;
			if(actionCondition != null)
				return actionCondition.CheckCost;
			else
				return base.CheckCost;
		}
	}

	public override bool Check()
	{
		IActionCondition actionCondition = m_actionInstance as IActionCondition;
		if (actionCondition == null)
		{
			return false;
		}

		return actionCondition.Check();
	}
}
