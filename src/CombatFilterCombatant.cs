/*
 * Scans every target in CombatManager and passes as soon as one survives the screening in the
 * private Check and also satisfies the child filters. In All mode the children are combined with
 * CombatFilterAND, and in Any mode with CombatFilterOR. The entity passed in is ignored; only the
 * container's source matters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CombatFilterCombatant : CombatFilterGroup
{
	public enum Mode
	{
		All = 0,
		Any = 1
	}

	[SerializeField]
	private Mode m_mode;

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

	public CombatFilterCombatant()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		// Relationship tests use the container's source, so with no container the source is null
		// and no enemy, neutral or ally test can succeed.
		Targetable source = ((a_container != null) ? a_container.Source : null);
		List<Targetable> targets = CombatManager.Instance.Targets;
		for (int i = 0; i < targets.Count; i++)
		{
			Targetable a_target = targets[i];
			if (!Check(source, a_target))
			{
				continue;
			}
			switch (m_mode)
			{
			case Mode.All:
				if (CombatFilterAND.Check(a_container, a_target, base.Filters))
				{
					return true;
				}
				break;
			case Mode.Any:
				if (CombatFilterOR.Check(a_container, a_target, base.Filters))
				{
					return true;
				}
				break;
			default:
				throw new NotSupportedException();
			}
		}
		// Reached when no target qualifies, including when the list is empty.
		return false;
	}

	/// <summary>
	/// Screens one candidate. Hidden, dead or self targets are dropped unless allowed, and the
	/// candidate must then be an allowed enemy, neutral, ally or the player.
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
		// True only when none of the four permitted relationships holds. With a null source, a
		// target gets past here only if it is the player's Targetable and m_canTargetPlayer is
		// set.
		if ((!m_canTargetEnemies || a_source == null || !a_source.IsEnemy(a_target)) && (!m_canTargetNeutrals || a_source == null || !a_source.IsNeutral(a_target)) && (!m_canTargetAllies || a_source == null || !a_source.IsAlly(a_target)) && (!m_canTargetPlayer || !(a_target == Player.Instance.PlayerController.Targetable)))
		{
			return false;
		}
		return true;
	}
}
