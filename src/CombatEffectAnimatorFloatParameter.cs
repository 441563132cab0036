/*
 * Sets a named float parameter on the target's animator: Apply writes m_applyValue and Revert
 * writes m_revertValue, both keyed by hashing m_parameterName with Animator.StringToHash. Targets
 * lacking a Controller, a model or an animator are skipped silently.
 */
using UnityEngine;

public class CombatEffectAnimatorFloatParameter : CombatEffect
{
	[SerializeField]
	private string m_parameterName;

	[SerializeField]
	private float m_revertValue;

	[SerializeField]
	private float m_applyValue = 1f;

	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			Controller component = a_context.Target.Targetable.GetComponent<Controller>();
			// Model is checked as well as Animator, so a controller whose model is not set up gets
			// no write.
			if (component != null && component.Model != null && component.Animator != null)
			{
				component.Animator.SetFloat(Animator.StringToHash(m_parameterName), m_applyValue);
			}
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			Controller component = a_context.Target.Targetable.GetComponent<Controller>();
			if (component != null && component.Model != null && component.Animator != null)
			{
				component.Animator.SetFloat(Animator.StringToHash(m_parameterName), m_revertValue);
			}
		}
	}

	public override string ToString()
	{
		return "Set float parameter on target's animator";
	}
}
