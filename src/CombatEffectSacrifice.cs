/*
 * Damages the Source itself, not the target, by m_ratio of the Source's maximum health.
 */
using UnityEngine;

public class CombatEffectSacrifice : CombatEffect
{
	[SerializeField]
	private float m_ratio;

	protected override void Apply(ApplyContext a_context)
	{
		Destroyable destroyable = Source.GetComponent<Destroyable>();
		if (destroyable != null)
		{
			// For example, a ratio of 0.25 with a maximum of 400 deals 100; a result of zero deals
			// no damage at all.
			float amount = m_ratio * destroyable.CalculateMaxHealth();
			if (amount != 0f)
			{
				Destroyable.Damage damage = new Destroyable.Damage
				{
					Container = Container,
					Amount = amount
				};
				destroyable.ApplyDamage(damage);
			}
		}
	}

	public override string ToString()
	{
		return "Deals " + m_ratio * 100f + "% of max health as damage to self";
	}
}
