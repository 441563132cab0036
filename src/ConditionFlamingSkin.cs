/*
 * Passes after the actor is hit, once the linked self action is ready. The hit must be no earlier
 * than the action's next available time, and at least 0.1 seconds must have passed since it.
 */
using UnityEngine;

public class ConditionFlamingSkin : Condition
{
	[SerializeField]
	private ActionSelfAI m_actionInstance;

	/// <summary>
	/// A cost of 2 orders this among its siblings when grouped.
	/// </summary>
	public override int CheckCost => 2;

	public override bool Check()
	{
		// The linked action's own Check must pass first.
		if (m_actionInstance == null || !m_actionInstance.Check())
		{
			return false;
		}
		Actor actor = BehaviourUtils.GetActor(this);
		if (actor == null)
		{
			return false;
		}
		Controller component = actor.GetComponent<Controller>();
		if (component == null)
		{
			return false;
		}
		float lastHitByTime = component.LastHitByTime;
		// Hits before the action became available are ignored.
		if (lastHitByTime < m_actionInstance.NextAvailableTime)
		{
			return false;
		}
		// For example, a hit at 5.0 fails at time 5.05 and passes from 5.1 on.
		if (Time.time < lastHitByTime + 0.1f)
		{
			return false;
		}
		return true;
	}
}
