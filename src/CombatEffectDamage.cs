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
		Destroyable component = a_context.Target.Targetable.GetComponent<Destroyable>();
		if (!(component != null))
		{
			return;
		}
		float f = m_amount;
		bool flag = a_context.Blocked && !ApplyWhenBlocked;
		bool shielded = flag;
		bool floatingTextCritical = m_floatingTextCritical;
		bool ignoreDefences = m_ignoreDefences;
		ICombatEffectContainer container = base.Container;
		Targetable source = container.Source;
		Controller component2 = source.GetComponent<Controller>();
		if (component2 != null)
		{
			if (m_isRatio)
			{
				f *= component2.CalculateAttackDamage();
			}
			Controller.ModifyDamageDelegate modifyDamageOut = component2.ModifyDamageOut;
			if (modifyDamageOut != null)
			{
				float num = f;
				modifyDamageOut(container, a_context.Target.Targetable, ref f, m_damageType, flag);
				floatingTextCritical |= f / Mathf.Max(0.01f, num) > 1.25f;
			}
			ignoreDefences |= component2.IgnoreDefences(container, a_context.Target.Targetable, m_damageType);
		}
		Controller component3 = component.GetComponent<Controller>();
		if (component3 != null)
		{
			Controller.ModifyDamageDelegate modifyDamageIn = component3.ModifyDamageIn;
			if (modifyDamageIn != null)
			{
				float num2 = f;
				modifyDamageIn(container, a_context.Target.Targetable, ref f, m_damageType, flag);
				shielded |= f / Mathf.Max(0.01f, num2) < 0.3f;
			}
			if (f > 0f)
			{
				if (!ignoreDefences)
				{
					f = component3.ApplyDefences(f);
				}
				if (flag)
				{
					f *= (float)component3.BlockedDamageMultiplier;
				}
			}
		}
		CombatEffectProxy combatEffectProxy = container as CombatEffectProxy;
		if (combatEffectProxy != null && a_context.Origin != null)
		{
			CombatProxyProjectile component4 = a_context.Origin.GetComponent<CombatProxyProjectile>();
			if (component4 != null && component4.IsReflected)
			{
				f *= (float)PlayerController.Instance.ProjectileReflectDamageMultiplier;
			}
		}
		if (f != 0f)
		{
			Destroyable.Damage a_damage = new Destroyable.Damage
			{
				Container = base.Container,
				Amount = f,
				DamageType = m_damageType,
				Shielded = shielded,
				Critical = floatingTextCritical
			};
			component.ApplyDamage(a_damage);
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
