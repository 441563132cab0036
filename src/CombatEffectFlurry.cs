/*
 * Flurries the target's controller for a duration that starts at m_scale and is adjusted first by
 * the source's outgoing modifier, then by the target's incoming modifier.
 */
using UnityEngine;

public class CombatEffectFlurry : CombatEffect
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
				float duration = m_scale;
				ICombatEffectContainer container = Container;
				var out1 = container.Source.GetComponent<Controller>();
				if (out1 != null)
				{
					// Both modifiers take the duration by ref, so each sees the value left by the
					// one before; the outgoing one runs first.
					out1.ModifyFlurryDurationOut?.Invoke(container, a_context.Target.Targetable, ref duration);
				}
				controller.ModifyFlurryDurationIn?.Invoke(container, a_context.Target.Targetable, ref duration);
				controller.Flurry(Container, duration);
			}
		}
	}

	public override string ToString()
	{
		return "Flurries the target";
	}
}
