/*
 * Makes m_proxy a default proxy override on an AIController target while the effect is applied:
 * Apply adds the override and Revert removes the same proxy. Targets without an AIController are
 * skipped.
 */
using UnityEngine;

public class CombatEffectDefaultProxy : CombatEffect
{
	[SerializeField]
	private CombatProxy m_proxy;

	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			AIController component = a_context.Target.Targetable.GetComponent<AIController>();
			if (component != null)
			{
				component.AddDefaultProxyOverride(m_proxy);
			}
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			AIController component = a_context.Target.Targetable.GetComponent<AIController>();
			if (component != null)
			{
				component.RemoveDefaultProxyOverride(m_proxy);
			}
		}
	}

	public override string ToString()
	{
		return "Overrides the default proxy for the target";
	}
}
