/*
 * Deals damage to a target's Destroyable. A flat or attack-ratio amount passes through the source
 * controller's outgoing modifier, then the target's incoming modifier, defences and block
 * multiplier, then a reflected-projectile multiplier, and is applied only if it ends non-zero.
 */
using UnityEngine;

public class CombatEffectDamage : CombatEffect
{
	[SerializeField]
	private float m_amount;

	[SerializeField]
	private bool m_isRatio;

	[SerializeField]
	private Destroyable.DamageType m_damageType = Destroyable.DamageType.Default;

	[SerializeField]
	private bool m_ignoreDefences;

	[SerializeField]
	private bool m_floatingTextCritical;

	/// <summary>
	/// Returns true on every instance; the blocked case is handled inside Apply through the blocked
	/// flag.
	/// </summary>
	protected override bool ForceApplyWhenBlocked
	{
		get
		{
			return true;
		}
	}

	protected override void Apply(ApplyContext a_context)
	{
		if (!(a_context.Target.Targetable != null))
		{
			return;
		}
		Destroyable destroyable = a_context.Target.Targetable.GetComponent<Destroyable>();
		if (!(destroyable != null))
		{
			return;
		}
		float amount = m_amount;
		bool blocked = a_context.Blocked && !ApplyWhenBlocked;
		bool shielded = blocked;
		bool floatingTextCritical = m_floatingTextCritical;
		bool ignoreDefences = m_ignoreDefences;
		ICombatEffectContainer container = base.Container;
		Targetable source = container.Source;
		Controller sourceController = source.GetComponent<Controller>();
		if (sourceController != null)
		{
			if (m_isRatio)
			{
				// With m_isRatio, m_amount is a fraction of the source's attack damage: 0.5 with
				// an attack damage of 20 gives 10.
				amount *= sourceController.CalculateAttackDamage();
			}
			Controller.ModifyDamageDelegate modifyDamageOut = sourceController.ModifyDamageOut;
			if (modifyDamageOut != null)
			{
				float damageBefore = amount;
				modifyDamageOut(container, a_context.Target.Targetable, ref amount, m_damageType, blocked);
				// A rise of more than 25% marks the hit critical: 10 raised to 15 is a ratio of
				// 1.5. The 0.01 floor avoids dividing by zero.
				floatingTextCritical |= amount / Mathf.Max(0.01f, damageBefore) > 1.25f;
			}
			ignoreDefences |= sourceController.IgnoreDefences(container, a_context.Target.Targetable, m_damageType);
		}
		Controller targetController = destroyable.GetComponent<Controller>();
		if (targetController != null)
		{
			Controller.ModifyDamageDelegate modifyDamageIn = targetController.ModifyDamageIn;
			if (modifyDamageIn != null)
			{
				float damageBefore = amount;
				modifyDamageIn(container, a_context.Target.Targetable, ref amount, m_damageType, blocked);
				// Cutting damage to under 30% marks it shielded: 15 lowered to 3 is a ratio of
				// 0.2.
				shielded |= amount / Mathf.Max(0.01f, damageBefore) < 0.3f;
			}
			// Defences and the block multiplier only touch positive amounts.
			if (amount > 0f)
			{
				if (!ignoreDefences)
				{
					amount = targetController.ApplyDefences(amount);
				}
				if (blocked)
				{
					amount *= (float)targetController.BlockedDamageMultiplier;
				}
			}
		}
		// A reflected projectile from a proxy container scales damage by the player's reflect
		// multiplier.
		CombatEffectProxy combatEffectProxy = container as CombatEffectProxy;
		if (combatEffectProxy != null && a_context.Origin != null)
		{
			CombatProxyProjectile projectile = a_context.Origin.GetComponent<CombatProxyProjectile>();
			if (projectile != null && projectile.IsReflected)
			{
				amount *= (float)PlayerController.Instance.ProjectileReflectDamageMultiplier;
			}
		}
		if (amount != 0f)
		{
			Destroyable.Damage damage = new Destroyable.Damage
			{
				Container = base.Container,
				Amount = amount,
				DamageType = m_damageType,
				Shielded = shielded,
				Critical = floatingTextCritical
			};
			destroyable.ApplyDamage(damage);
		}
	}

	[System.Diagnostics.Conditional("COMBAT_EFFECT_DEBUG_LOG")]
	private void CombatEffectDebugLog(string a_message)
	{
		Debug.Log(a_message);
	}

	public override string ToString()
	{
		if (m_isRatio)
		{
			return "Deals " + m_amount * 100f + "% attack damage to target";
		}
		return "Deals " + m_amount + " damage to target";
	}
}
