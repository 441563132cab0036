/*
 * Lets gold absorb otherwise lethal damage. While applied, it hooks the target Destroyable's
 * damage modifier. The check and the penalty use the player's own Health and Gold stats.
 */
using UnityEngine;

public class CombatEffectGoldBarrier : CombatEffect
{
	[SerializeField]
	private float m_ratio;

	protected override void Apply(ApplyContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			Destroyable destroyable = a_context.Target.Targetable.GetComponent<Destroyable>();
			if (destroyable != null)
			{
				destroyable.ModifyDamage += ModifyDamage;
			}
		}
	}

	protected override void Revert(RevertContext a_context)
	{
		if (a_context.Target.Targetable != null)
		{
			Destroyable destroyable = a_context.Target.Targetable.GetComponent<Destroyable>();
			if (destroyable != null)
			{
				destroyable.ModifyDamage -= ModifyDamage;
			}
		}
	}
	
	/// <summary>
	/// If the damage would leave health below 1 and the player has any gold, the damage is reduced
	/// to leave exactly 1 health and gold is scaled by m_ratio, rounded up. Example: health 5,
	/// damage 10, gold 7 and ratio 0.5 give damage 4, and gold becomes ceil(3.5) = 4.
	/// </summary>
	private void ModifyDamage(ref float a_damage)
	{
		var gold = Player.Instance.Gold;
		var health = Player.Instance.Health;
		if (health.Get() - a_damage < 1f)
		{
			if (gold.Get() > 0)
			{
				a_damage = health.Get() - 1f;
				gold.Set(Mathf.CeilToInt(gold.Get() * m_ratio));
			}
		}
	}

	public override string ToString()
	{
		return "Gold blocks incoming damage when it would kill the player";
	}
}
