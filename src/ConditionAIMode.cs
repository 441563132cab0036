/*
 * True when the context controller is an AIController whose Mode equals m_mode. Any other
 * controller, or none, gives false.
 */
using UnityEngine;

public class ConditionAIMode : Condition
{
	[SerializeField] private BehaviourUtils.Context m_context;
	[SerializeField] private AIMode m_mode;
	
	public override bool Check()
	{
		AIController aiController = BehaviourUtils.GetContextController(this, m_context) as AIController;
		if (ReferenceEquals(aiController, null))
		{
			return false;
		}

		return aiController.Mode == m_mode;
	}
}
