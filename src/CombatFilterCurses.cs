/*
 * Compares the player's global curse count with m_curseCount, as at most or at least. The chosen
 * entity only gates the check: it must exist and carry a PlayerController, but the count is read
 * from Player.Instance, not from that entity.
 */
using System;
using UnityEngine;

public class CombatFilterCurses : CombatFilter
{
	public enum CurseCheckType
	{
		LessThanEqual = 0,
		GreaterThanEqual = 1
	}

	[SerializeField]
	private CurseCheckType m_curseCheckType;

	[SerializeField]
	private int m_curseCount;

	public CombatFilterCurses()
		: base()
	{
	}

	protected override bool Check(ICombatEffectContainer a_container, Targetable a_targetable)
	{
		if (a_targetable == null)
		{
			return false;
		}
		PlayerController component = a_targetable.GetComponent<PlayerController>();
		if (component == null)
		{
			return false;
		}
		int count = Player.Instance.ModifiersData.Curses.Count;
		switch (m_curseCheckType)
		{
		case CurseCheckType.LessThanEqual:
			return count <= m_curseCount;
		case CurseCheckType.GreaterThanEqual:
			return count >= m_curseCount;
		default:
			// Any other check type throws.
			throw new NotImplementedException();
		}
	}
}
