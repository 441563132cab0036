/*
 * Asks the AI manager whether a target can be attacked by the context's AI controller. It can
 * optionally ignore active projectiles.
 */
using UnityEngine;

public class ConditionCombatantAttacker : Condition
{
	[SerializeField]
	private BehaviourUtils.Context m_context;

	[SerializeField]
	private bool m_ignoreActiveProjectiles;

	/// <summary>
	/// Target uses the controller's own Target. Any other context is resolved from the controller's
	/// game object.
	/// </summary>
	[SerializeField]
	private BehaviourUtils.Context m_contextsContext = BehaviourUtils.Context.Target;

	/// <summary>
	/// A cost of 10 puts this check after lower-cost siblings when a ConditionGroup sorts its
	/// children.
	/// </summary>
	public override int CheckCost => 10;

	public override bool Check()
	{
		// A context controller that is not an AIController makes the cast produce null, so the
		// check fails.
		AIController aIController = BehaviourUtils.GetContextController(this, m_context) as AIController;
		if (object.ReferenceEquals(aIController, null))
		{
			return false;
		}
		Targetable target;
		if (m_contextsContext == BehaviourUtils.Context.Target)
		{
			target = aIController.Target;
		}
		else
		{
			target = BehaviourUtils.GetContextTargetable(aIController.gameObject, m_contextsContext);
		}
		if (object.ReferenceEquals(target, null))
		{
			return false;
		}
		return AIManager.Instance.CanCombatantAttack(target, aIController, m_ignoreActiveProjectiles);
	}
}
