/*
 * Compares a named combat timer with a named AI timer value plus a delta. The AI timer is read for
 * the team of the object this condition belongs to, because the context is fixed to Self rather
 * than configurable.
 */
using UnityEngine;

public class ConditionCombatAITimer : Condition
{
	[SerializeField]
	private string m_timerId;

	[SerializeField]
	private ConditionCombatTimer.TimerCheckType m_timerCheckType;

	[SerializeField]
	private string m_aiTimerId;

	[SerializeField]
	private float m_aiTimerValueDelta;

	public override bool Check()
	{
		Targetable contextTargetable = BehaviourUtils.GetContextTargetable(this, BehaviourUtils.Context.Self);
		if (object.ReferenceEquals(contextTargetable, null))
		{
			return false;
		}
		TeamType team = contextTargetable.Team;
		float timer = CombatManager.Instance.GetTimer(m_timerId);
		// For example, an AI timer of 3 with a delta of 0.5 gives a threshold of 3.5.
		float aiTimer = AIManager.Instance.GetAITimerValue(team, m_aiTimerId) + m_aiTimerValueDelta;
		// Both comparisons include equality. Any other check type throws.
		switch (m_timerCheckType)
		{
		case ConditionCombatTimer.TimerCheckType.GreaterThanEqual:
			return timer >= aiTimer;
		case ConditionCombatTimer.TimerCheckType.LessThanEqual:
			return timer <= aiTimer;
		default:
			throw new System.NotSupportedException();
		}
	}
}
