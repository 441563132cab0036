/*
 * Stuns the target's Controller with a scale that both sides may adjust first. The Container's
 * Source controller goes first through ModifyStunDurationOut, then the target's through
 * ModifyStunDurationIn, so the second handler sees the first one's result. GetScale is virtual, so
 * subclasses can supply the starting scale.
 */
using UnityEngine;

public class CombatEffectStun : CombatEffect
{
	[SerializeField]
	private float m_scale = 1f;

	protected virtual float GetScale()
	{
		return m_scale;
	}

	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			Controller targetController = a_context.Target.Targetable.GetComponent<Controller>();
			if (targetController != null)
			{
                float scale = GetScale();

                ICombatEffectContainer container = Container;
                // Read from the Container rather than this effect, and used without a null check.
                Targetable source = container.Source;
                Controller sourceController = source.GetComponent<Controller>();
                if (sourceController != null)
                {
                    sourceController.ModifyStunDurationOut?.Invoke(container, a_context.Target.Targetable, ref scale);
                }
                targetController.ModifyStunDurationIn?.Invoke(container, a_context.Target.Targetable, ref scale);
                targetController.Stun(Container, scale);
			}
		}
	}

	public override string ToString()
	{
		return "Stuns the target";
	}
}
