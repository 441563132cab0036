using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class ConditionGroup : Condition
{
	private Condition[] m_conditions;

	public override int CheckCost
	{
		get
		{
			int num = 0;
			Condition[] conditions = Conditions;
			foreach (Condition condition in conditions)
			{
				num += condition.CheckCost;
			}
			return num;
		}
	}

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
		List<Condition> list = new List<Condition>();
		foreach (Transform item in base.transform)
		{
			Condition component = item.GetComponent<Condition>();
			if (component != null)
			{
				list.Add(component);
			}
		}
		m_conditions = list.OrderBy((Condition c) => c.CheckCost).ToArray();
	}
}
