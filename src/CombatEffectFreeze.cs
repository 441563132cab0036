/*
 * Freezes the target's controller, passing the owning container and m_scale through unchanged.
 */
using UnityEngine;

public class CombatEffectFreeze : CombatEffect
{
	[SerializeField]
	private float m_scale = 1f;

	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			Controller controller = a_context.Target.Targetable.GetComponent<Controller>();
			if (controller != null)
			{
				controller.Freeze(Container, m_scale);
			}
		}
	}

	public override string ToString()
	{
		return "Freezes the target";
	}
}
