/*
 * True while the referenced action is cooling down. It is false if the action does not implement
 * IActionCooldown.
 */
using Fentera;
using UnityEngine;

public class ConditionActionCooldown : Condition
{
	[SerializeField] private Fentera.Action m_action;

	public override bool Check()
	{
		IActionCooldown icd = m_action as IActionCooldown;
		if (icd == null)
		{
			return false;
		}

		return icd.IsCoolingDown;
	}
}
