/*
 * Compares the absolute CurrentHealth of the entity's Destroyable, not a ratio, against m_amount
 * with the chosen operator. Null entities and entities without a Destroyable fail.
 */
using System;
using UnityEngine;

public class CombatFilterHealthAmount : CombatFilter
{
	public enum HealthCheckType
	{
		Equal = 0,
		LessThan = 1,
		LessThanEqual = 2,
		GreaterThan = 3,
		GreaterThanEqual = 4
	}

	[SerializeField]
	private HealthCheckType m_healthCheckType;

	[SerializeField]
	private float m_amount;

	public CombatFilterHealthAmount()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		if (a_targetable == null)
		{
			return false;
		}
		Destroyable component = a_targetable.GetComponent<Destroyable>();
		if (component == null)
		{
			return false;
		}
		float currentHealth = component.CurrentHealth;
		switch (m_healthCheckType)
		{
		case HealthCheckType.Equal:
			// This is exact float equality, so a CurrentHealth of 10 passes Equal only when
			// m_amount is exactly 10.
			return currentHealth == m_amount;
		case HealthCheckType.LessThan:
			return currentHealth < m_amount;
		case HealthCheckType.LessThanEqual:
			// With m_amount 10, a CurrentHealth of 10 passes LessThanEqual and GreaterThanEqual
			// but not LessThan or GreaterThan.
			return currentHealth <= m_amount;
		case HealthCheckType.GreaterThan:
			return currentHealth > m_amount;
		case HealthCheckType.GreaterThanEqual:
			return currentHealth >= m_amount;
		default:
			// Any other check type throws.
			throw new NotImplementedException();
		}
	}
}
