using UnityEngine;

public class CombatEffectSacrifice : CombatEffect
{
	[SerializeField]
	private float m_ratio;

	protected override void Apply(ApplyContext a_context)
	{
		Destroyable component = Source.GetComponent<Destroyable>();
		if (component != null)
		{
			float num = m_ratio * component.CalculateMaxHealth();
			if (num != 0f)
			{
				Destroyable.Damage a_damage = new Destroyable.Damage
				{
					Container = Container,
					Amount = num
				};
				component.ApplyDamage(a_damage);
			}
		}
	}

	public override string ToString()
	{
		return "Deals " + m_ratio * 100f + "% of max health as damage to self";
	}
}
