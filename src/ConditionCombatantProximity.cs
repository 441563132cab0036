/*
 * Tests whether a target is within the inner melee, outer melee or ranged band of the context's AI
 * controller. The target is resolved the same way as in ConditionCombatantAttacker.
 */
using UnityEngine;

public class ConditionCombatantProximity : Condition
{
	/// <summary>
	/// Chooses which AI manager range query Check calls.
	/// </summary>
	public enum Proximity
	{
		Inner,
		Outer,
		Ranged
	}

	[SerializeField]
	private BehaviourUtils.Context m_context;

	[SerializeField]
	private Proximity m_proximity;

	[SerializeField]
	private BehaviourUtils.Context m_contextsContext = BehaviourUtils.Context.Target;

	public override bool Check()
	{
		// The check fails when the context controller is missing or is not an AIController.
		AIController aIController = BehaviourUtils.GetContextController(this, m_context) as AIController;
		if (object.ReferenceEquals(aIController, null))
		{
			return false;
		}
		Targetable target;
		// Target reads the controller's current Target. Other contexts are looked up relative to
		// the controller's game object.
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
		switch (m_proximity)
		{
		case Proximity.Inner:
			return AIManager.Instance.IsCombatantInMeleeInner(target, aIController);
		case Proximity.Outer:
			return AIManager.Instance.IsCombatantInMeleeOuter(target, aIController);
		case Proximity.Ranged:
			return AIManager.Instance.IsCombatantInRanged(target, aIController);
		default:
			// Unknown proximity values throw.
			throw new System.NotSupportedException();
		}
	}
}
