/*
 * Passes when an assigned disabled action reports that it is completing.
 */
using UnityEngine;

public class ConditionDisabledCompleting : Condition
{
	[SerializeField]
	private ActionDisabled m_actionInstance;

	public override bool Check()
	{
		// An unassigned action fails rather than throwing.
		if (m_actionInstance == null)
		{
			return false;
		}
		return m_actionInstance.IsCompleting;
	}
}
