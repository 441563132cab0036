/*
 * Passes when the context controller carries a given buff effect, or any buff of a named group.
 */
using UnityEngine;

public class ConditionBuff : Condition
{
	[SerializeField]
	private BehaviourUtils.Context m_context;

	[SerializeField]
	private CombatEffectBuff m_buffEffect;

	[SerializeField]
	private string m_buffGroup;

	public override bool Check()
	{
		Controller contextController = BehaviourUtils.GetContextController(this, m_context);
		if (object.ReferenceEquals(contextController, null))
		{
			return false;
		}
		// An assigned effect takes priority, and m_buffGroup is ignored in that case.
		if (m_buffEffect != null)
		{
			return contextController.GetBuffCount(m_buffEffect) > 0;
		}
		return contextController.GetBuffGroupCount(m_buffGroup) > 0;
	}
}
