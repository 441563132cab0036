/*
 * Passes when the context controller's ForceBlock value is above zero.
 */
using UnityEngine;

public class ConditionForceBlock : Condition
{
	[SerializeField]
	private BehaviourUtils.Context m_context;

	public override bool Check()
	{
		Controller contextController = BehaviourUtils.GetContextController(this, m_context);
		if (object.ReferenceEquals(contextController, null))
		{
			return false;
		}
		// A zero or negative ForceBlock fails, as does a missing controller.
		return contextController.ForceBlock > 0;
	}
}
