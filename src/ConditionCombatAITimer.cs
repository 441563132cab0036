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
		float num = CombatManager.Instance.GetTimer(m_timerId);
		float num2 = AIManager.Instance.GetAITimerValue(team, m_aiTimerId) + m_aiTimerValueDelta;
		switch (m_timerCheckType)
		{
		case ConditionCombatTimer.TimerCheckType.GreaterThanEqual:
			return num >= num2;
		case ConditionCombatTimer.TimerCheckType.LessThanEqual:
			return num <= num2;
		default:
			throw new System.NotSupportedException();
		}
	}
}
