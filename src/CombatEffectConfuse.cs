/*
 * Passes m_duration, default 2, to the Confuse method of the target's Controller; targets without
 * a Controller are skipped and nothing is reverted.
 */
using UnityEngine;

public class CombatEffectConfuse : CombatEffect
{
	[SerializeField]
	private float m_duration = 2f;

	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			Controller component = a_context.Target.Targetable.GetComponent<Controller>();
			if (component != null)
			{
				component.Confuse(m_duration);
			}
		}
	}

	public override string ToString()
	{
		return "Confuses the target";
	}
}
