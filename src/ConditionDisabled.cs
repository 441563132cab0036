/*
 * Passes when the context controller reports a chosen disabled state. A look-ahead value is passed
 * straight through to that controller query.
 */
using UnityEngine;

public class ConditionDisabled : Condition
{
	public enum State
	{
		Stunned,
		Prone,
		Frozen,
		Exhausted,
		Snared,
		Flurried
	}

	[SerializeField]
	private BehaviourUtils.Context m_context;

	[SerializeField]
	private State m_state;

	[SerializeField]
	private float m_lookAhead;

	/// <summary>
	/// Each state maps to one controller query, and each query receives the same m_lookAhead.
	/// </summary>
	public override bool Check()
	{
		Controller contextController = BehaviourUtils.GetContextController(this, m_context);
		if (object.ReferenceEquals(contextController, null))
		{
			return false;
		}
		switch (m_state)
		{
		case State.Stunned:
			return contextController.IsStunned(m_lookAhead);
		case State.Prone:
			return contextController.IsProne(m_lookAhead);
		case State.Frozen:
			return contextController.IsFrozen(m_lookAhead);
		case State.Exhausted:
			return contextController.IsExhausted(m_lookAhead);
		case State.Snared:
			return contextController.IsSnared(m_lookAhead);
		case State.Flurried:
			return contextController.IsFlurried(m_lookAhead);
		default:
			// A state without a matching query throws.
			throw new System.NotSupportedException();
		}
	}
}
