/*
 * Base for conditions built from the Condition components on this object's direct children. The
 * children are collected on first use and sorted by ascending CheckCost. Subclasses can then
 * evaluate cheaper children first. The group's own cost is the sum of its children's costs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class ConditionGroup : Condition
{
	private Condition[] m_conditions;

	/// <summary>
	/// Touching this property triggers the lazy child scan through Conditions.
	/// </summary>
	public override int CheckCost
	{
		get
		{
			int cost = 0;
			Condition[] conditions = Conditions;
			foreach (Condition condition in conditions)
			{
				cost += condition.CheckCost;
			}
			return cost;
		}
	}

	/// <summary>
	/// Built once and cached, so children added or removed later are not seen.
	/// </summary>
	protected Condition[] Conditions
	{
		get
		{
			if (m_conditions == null)
			{
				InitConditions();
			}
			return m_conditions;
		}
	}

	private void InitConditions()
	{
		List<Condition> conditions = new List<Condition>();
		// Only direct children are scanned. A child without a Condition component is skipped.
		foreach (Transform item in base.transform)
		{
			Condition condition = item.GetComponent<Condition>();
			if (condition != null)
			{
				conditions.Add(condition);
			}
		}
		// OrderBy is stable, so children with equal cost keep their hierarchy order.
		m_conditions = conditions.OrderBy((Condition c) => c.CheckCost).ToArray();
	}
}
