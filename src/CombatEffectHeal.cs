/*
 * Heals the target's Destroyable by a flat amount or by a fraction of its maximum health. The
 * amount passes through the source's outgoing heal modifier, then the target's incoming one, and a
 * zero result skips the heal.
 */
using UnityEngine;

public class CombatEffectHeal : CombatEffect
{
	[SerializeField]
	private float m_amount;

	[SerializeField]
	private bool m_isRatioOfTargetHealth;

	protected override void Apply(ApplyContext a_context)
	{
		var targetable = a_context.Target.Targetable;
		if (targetable != null)
		{
			var destroyable = targetable.GetComponent<Destroyable>();
			if (destroyable != null)
			{
				var amount = m_amount;
				if (m_isRatioOfTargetHealth)
				{
					// Here m_amount is a fraction; for example, 0.25 with a max health of 200
					// gives 50.
					amount *= destroyable.CalculateMaxHealth();
				}
				ICombatEffectContainer container = Container;
				var out1 = container.Source.GetComponent<Controller>();
				if (out1 != null)
				{
					// Modifiers take the amount by ref; the source's outgoing one runs before the
					// target's incoming one.
					out1.ModifyHealOut?.Invoke(container, targetable, ref amount);
				}
				var in1 = destroyable.GetComponent<Controller>();
				if (in1 != null)
				{
					in1.ModifyHealIn?.Invoke(container, targetable, ref amount);
				}

				// Skips applying when the modifiers cancel the heal to exactly zero.
				if (amount != 0f)
				{
					var heal = new Destroyable.Heal()
					{
						Container = Container,
						Amount = amount
					};
					destroyable.ApplyHeal(heal);
				}
			}
		}
	}

	public override string ToString()
	{
		return "Heals " + m_amount + " damage on target";
	}
}
