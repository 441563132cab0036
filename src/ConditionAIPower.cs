/*
 * True when the context controller is an AIController whose Power equals m_power exactly. Any
 * other controller, or none, gives false.
 */
using UnityEngine;

public class ConditionAIPower : Condition
{
	[SerializeField] private BehaviourUtils.Context m_context;
	[SerializeField] private int m_power;

	public override bool Check()
	{
		AIController aiController = BehaviourUtils.GetContextController(this, m_context) as AIController;
		if (ReferenceEquals(aiController, null))
		{
			return false;
		}

		return aiController.Power == m_power;
	}
}
