/*
 * Compares a named combat timer with a configured whole number of seconds, with both comparisons
 * inclusive.
 */
using UnityEngine;

public class ConditionCombatTimer : Condition
{
	public enum TimerCheckType
	{
		LessThanEqual,
		GreaterThanEqual
	}

	[SerializeField]
	private string m_timerId;

	[SerializeField]
	private TimerCheckType m_timerCheckType;

	/// <summary>
	/// Stored as an int, so thresholds like 2.5 cannot be expressed here.
	/// </summary>
	[SerializeField]
	private int m_value;

	public override bool Check()
	{
		float timer = CombatManager.Instance.GetTimer(m_timerId);
		switch (m_timerCheckType)
		{
		case TimerCheckType.GreaterThanEqual:
			// The int is widened to float before comparing with the timer.
			return timer >= (float)m_value;
		case TimerCheckType.LessThanEqual:
			return timer <= (float)m_value;
		default:
			throw new System.NotSupportedException();
		}
	}
}
