/*
 * Compares the HealthRatio of the entity's Destroyable against m_ratio with the chosen operator.
 * Null entities and entities without a Destroyable fail.
 */
using System;
using UnityEngine;

public class CombatFilterHealth : CombatFilter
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
	private float m_ratio;

	public CombatFilterHealth()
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
		float healthRatio = component.HealthRatio;
		switch (m_healthCheckType)
		{
		case HealthCheckType.Equal:
			// This is an exact float comparison, so a ratio of 0.5 passes only if m_ratio is
			// exactly 0.5.
			return healthRatio == m_ratio;
		case HealthCheckType.LessThan:
			// With m_ratio 0.25, a HealthRatio of 0.2 passes LessThan and fails GreaterThan.
			return healthRatio < m_ratio;
		case HealthCheckType.LessThanEqual:
			return healthRatio <= m_ratio;
		case HealthCheckType.GreaterThan:
			return healthRatio > m_ratio;
		case HealthCheckType.GreaterThanEqual:
			return healthRatio >= m_ratio;
		default:
			// Any other check type throws.
			throw new NotImplementedException();
		}
	}
}
