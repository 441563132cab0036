/*
 * Snares the target's Controller at m_scale, passing the Container along; targets without a
 * Targetable or Controller are skipped.
 */
using UnityEngine;

public class CombatEffectSnare : CombatEffect
{
	[SerializeField]
	private float m_scale = 1f;

	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			Controller component = a_context.Target.Targetable.GetComponent<Controller>();
			if (component != null)
			{
				component.Snare(Container, m_scale);
			}
		}
	}

	public override string ToString()
	{
		return "Snares the target";
	}
}
