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
			Controller component = a_context.Target.Targetable.GetComponent<Controller>();
			if (component != null)
			{
                float a_scale = GetScale();

                ICombatEffectContainer container = Container;
                Targetable source = container.Source;
                Controller component2 = source.GetComponent<Controller>();
                if (component2 != null)
                {
                    component2.ModifyStunDurationOut?.Invoke(container, a_context.Target.Targetable, ref a_scale);
                }
                component.ModifyStunDurationIn?.Invoke(container, a_context.Target.Targetable, ref a_scale);
                component.Stun(Container, a_scale);
			}
		}
	}

	public override string ToString()
	{
		return "Stuns the target";
	}
}
