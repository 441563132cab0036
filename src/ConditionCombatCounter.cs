/*
 * Compares a named combat counter with a configured integer, with both bounds inclusive.
 */
using UnityEngine;

public class ConditionCombatCounter : Condition
{
	public enum CounterCheckType
	{
		LessThanEqual,
		GreaterThanEqual
	}

	[SerializeField]
	private string m_counterId;

	[SerializeField]
	private CounterCheckType m_counterCheckType;

	[SerializeField]
	private int m_value;

	public override bool Check()
	{
		// The counter is read fresh from the combat manager on each check.
		int counter = CombatManager.Instance.GetCounter(m_counterId);
		switch (m_counterCheckType)
		{
		case CounterCheckType.GreaterThanEqual:
			return counter >= m_value;
		case CounterCheckType.LessThanEqual:
			return counter <= m_value;
		default:
			// A check type without a case throws instead of returning a default.
			throw new System.NotSupportedException();
		}
	}
}
