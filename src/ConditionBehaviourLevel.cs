/*
 * Compares the context actor's BehaviourLevel with m_level, inclusive in either direction.
 */
using UnityEngine;

public class ConditionBehaviourLevel : Condition
{
	public enum BehaviourLevelCheckType
	{
		LessThanEqual,
		GreaterThanEqual,
	}

	[SerializeField] private BehaviourUtils.Context m_context;
	[SerializeField] private BehaviourLevelCheckType m_behaviourLevelCheckType;
	[SerializeField] private int m_level;

	public override bool Check()
	{
		Actor actor = BehaviourUtils.GetContextActor(this, m_context);
		if (actor == null)
		{
			return false;
		}

		// Example: at level 3, LessThanEqual against 3 is true, and GreaterThanEqual against 4 is
		// false. No actor gives false, and an unknown check type throws.
		float checkLevel = actor.BehaviourLevel;
		switch (m_behaviourLevelCheckType)
		{
			case BehaviourLevelCheckType.GreaterThanEqual:
				return checkLevel >= m_level;
			case BehaviourLevelCheckType.LessThanEqual:
				return checkLevel <= m_level;
			default:
				throw new System.NotSupportedException();
		}
	}
}
