/*
 * True once at least m_timeSince seconds have passed since the chosen timestamp of the referenced
 * action.
 */
using Fentera;
using UnityEngine;

public class ConditionActionTime : Condition
{
	public enum ActionCheckType
	{
		ActionStart,
		ActionStop,
		ActionEnd
	}

	[SerializeField] private Fentera.Action m_action;
	[SerializeField] private ActionCheckType m_actionCheckType;
	[SerializeField] private float m_timeSince;

	public override bool Check()
	{
		if(ReferenceEquals(m_action, null))
		{
			return false;
		}

		// ActionStop reads LastProcessTime. Example: with LastBeginTime 5, m_timeSince 2 and the
		// time at 7, ActionStart is true. An unknown type throws.
		float lastCheckTime;
		switch (m_actionCheckType)
		{
			case ActionCheckType.ActionStart:
				lastCheckTime = m_action.LastBeginTime;
				break;
			case ActionCheckType.ActionStop:
				lastCheckTime = m_action.LastProcessTime;
				break;
			case ActionCheckType.ActionEnd:
				lastCheckTime = m_action.LastCompleteTime;
				break;
			default:
				throw new System.NotSupportedException();
		}

		return Time.time - lastCheckTime >= m_timeSince;
	}
}
