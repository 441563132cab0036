/*
 * Returns the context controller's AnimateDeath flag, or false when there is no context
 * controller.
 */
using UnityEngine;

public class ConditionAnimateDeath : Condition
{
	[SerializeField] private BehaviourUtils.Context m_context;
	
	public override bool Check()
	{

		Controller contextController = BehaviourUtils.GetContextController(this, m_context);
		if (ReferenceEquals(contextController, null))
		{
			return false;
		}

		return contextController.AnimateDeath;
	}
}
