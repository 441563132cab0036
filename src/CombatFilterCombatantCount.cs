/*
 * Counts targets in CombatManager that pass the same screening as CombatFilterCombatant and every
 * child filter, then compares that count to m_count with the chosen operator. Children are
 * combined only by AND. The entity passed in is ignored, and the container's source drives the
 * relationship tests.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CombatFilterCombatantCount : CombatFilterGroup
{
	public enum CheckType
	{
		Equal = 0,
		LessThan = 1,
		LessThanEqual = 2,
		GreaterThan = 3,
		GreaterThanEqual = 4
	}

	[SerializeField]
	private CheckType m_checkType;

	[SerializeField]
	private int m_count;

	[SerializeField]
	private bool m_canTargetEnemies = true;

	[SerializeField]
	private bool m_canTargetNeutrals = true;

	[SerializeField]
	private bool m_canTargetAllies = true;

	[SerializeField]
	private bool m_canTargetSelf = true;

	[SerializeField]
	private bool m_canTargetPlayer = true;

	[SerializeField]
	private bool m_canTargetHidden;

	[SerializeField]
	private bool m_canTargetDead = true;

	public CombatFilterCombatantCount()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		int count = 0;
		Targetable source = ((a_container != null) ? a_container.Source : null);
		List<Targetable> targets = CombatManager.Instance.Targets;
		for (int i = 0; i < targets.Count; i++)
		{
			Targetable target = targets[i];
			// Because of short-circuiting, child filters run only for candidates that pass
			// screening.
			if (Check(source, target) && CombatFilterAND.Check(a_container, target, base.Filters))
			{
				count++;
			}
		}
		// With 5 targets of which 2 qualify and m_count 3, LessThan passes and GreaterThanEqual
		// fails.
		switch (m_checkType)
		{
		case CheckType.Equal:
			return count == m_count;
		case CheckType.LessThan:
			return count < m_count;
		case CheckType.LessThanEqual:
			return count <= m_count;
		case CheckType.GreaterThan:
			return count > m_count;
		case CheckType.GreaterThanEqual:
			return count >= m_count;
		default:
			// Any other check type throws.
			throw new NotImplementedException();
		}
	}

	/// <summary>
	/// Drops hidden, dead or self candidates unless each is allowed.
	/// </summary>
	private bool Check(Targetable a_source, Targetable a_target)
	{
		if (!m_canTargetHidden && a_target.Hidden)
		{
			return false;
		}
		if (!m_canTargetDead && a_target.Destroyable != null && a_target.Destroyable.IsDead)
		{
			return false;
		}
		if (a_target == a_source && !m_canTargetSelf)
		{
			return false;
		}
		// Rejects the candidate unless at least one permitted relationship holds: enemy, neutral
		// or ally of the source, or the player's Targetable. A null source leaves only the player
		// option.
		if ((!m_canTargetEnemies || a_source == null || !a_source.IsEnemy(a_target)) && (!m_canTargetNeutrals || a_source == null || !a_source.IsNeutral(a_target)) && (!m_canTargetAllies || a_source == null || !a_source.IsAlly(a_target)) && (!m_canTargetPlayer || !(a_target == Player.Instance.PlayerController.Targetable)))
		{
			return false;
		}
		return true;
	}
}
