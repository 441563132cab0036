/*
 * Asks the hit-count action whether a hit counts, passing m_chance and the evaded filter.
 */
using Fentera;
using UnityEngine;

public class ConditionActionHitByCount : Condition
{
	[SerializeField] private ActionHitByCount m_action;
	[SerializeField] private bool m_checkAttacker;
	[SerializeField] private bool m_becameAttacker;
	[SerializeField] private bool m_checkNotEvaded;
	[SerializeField] private float m_chance = 1.0f;

	public override bool Check()
	{
		if (ReferenceEquals(m_action, null))
		{
			return false;
		}

		// Null means the attacker state is not checked. Otherwise it gives the attacker value the
		// hit must match.
		bool? attacker = null; 
		if (m_checkAttacker)
		{
			attacker = m_becameAttacker;
		}

		return m_action.IsHit(m_chance, attacker, m_checkNotEvaded);
	}
}
