/*
 * Compares the AIController Power of the chosen entity against an integer threshold, as at most or
 * at least. A null entity or one with no AIController fails.
 */
using System;
using UnityEngine;

public class CombatFilterAIPower : CombatFilter
{
	public enum AIPowerCheckType
	{
		LessThanEqual = 0,
		GreaterThanEqual = 1
	}

	[SerializeField]
	private AIPowerCheckType m_aiPowerCheckType;

	[SerializeField]
	private int m_power;

	public CombatFilterAIPower()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		if (a_targetable == null)
		{
			return false;
		}
		AIController component = a_targetable.GetComponent<AIController>();
		if (component == null)
		{
			return false;
		}
		float power = component.Power;
		switch (m_aiPowerCheckType)
		{
		case AIPowerCheckType.LessThanEqual:
			// The int threshold is cast to float, so with m_power 3 a Power of 3.0 passes both
			// LessThanEqual and GreaterThanEqual.
			return power <= (float)m_power;
		case AIPowerCheckType.GreaterThanEqual:
			return power >= (float)m_power;
		// Any other check type throws.
		default:
			throw new NotImplementedException();
		}
	}
}
