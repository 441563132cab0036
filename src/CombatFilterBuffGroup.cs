/*
 * Reads how many buffs of the named group the entity's Controller holds and compares that count to
 * m_count, as at most or at least.
 */
using System;
using UnityEngine;

public class CombatFilterBuffGroup : CombatFilter
{
	public enum CheckType
	{
		LessThanEqual = 0,
		GreaterThanEqual = 1
	}

	[SerializeField]
	private string m_group;

	[SerializeField]
	private CheckType m_checkType;

	[SerializeField]
	private int m_count;

	public CombatFilterBuffGroup()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		Controller component = a_targetable.GetComponent<Controller>();
		if (component == null)
		{
			return false;
		}
		int buffGroupCount = component.GetBuffGroupCount(m_group);
		switch (m_checkType)
		{
		case CheckType.LessThanEqual:
			// A count of zero passes LessThanEqual for any m_count of zero or more, so an entity
			// with no buffs in the group matches.
			return buffGroupCount <= m_count;
		case CheckType.GreaterThanEqual:
			return buffGroupCount >= m_count;
		default:
			// Any other check type throws.
			throw new NotImplementedException();
		}
	}
}
