/*
 * Resolves a context object, then a second context relative to it. It passes only when both
 * resolve.
 */
using UnityEngine;

public class ConditionContext : Condition
{
	[SerializeField]
	private BehaviourUtils.Context m_context;

	[SerializeField]
	private BehaviourUtils.Context m_contextsContext = BehaviourUtils.Context.Target;

	public override bool Check()
	{
		GameObject context = BehaviourUtils.GetContext(this, m_context);
		if (object.ReferenceEquals(context, null))
		{
			return false;
		}
		// The second lookup starts from the first context's object, not from this condition.
		GameObject context2 = BehaviourUtils.GetContext(context, m_contextsContext);
		return !object.ReferenceEquals(context2, null);
	}
}
