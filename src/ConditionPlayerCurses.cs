/*
 * Compares the number of curses in the player's modifier data against m_curses, inclusively. For
 * example, 2 curses with GreaterThanEqual 2 passes. It returns false without a player, and an
 * unrecognised check type throws.
 */
using System;
using UnityEngine;

public class ConditionPlayerCurses : Condition
{
    public enum CurseCheckType
    {
        LessThanEqual,
        GreaterThanEqual
    }

    [SerializeField] private CurseCheckType m_curseCheckType;
    [SerializeField] private int m_curses;
    public override bool Check()
    {
        Player player = Player.Instance;

        if (player == null)
        {
            return false;
        }

        int curses = player.ModifiersData.Curses.Count;
        
        switch (m_curseCheckType)
        {
            case CurseCheckType.LessThanEqual:
                return (curses <= m_curses);
            case CurseCheckType.GreaterThanEqual:
                return (curses >= m_curses);
            default:
                throw new NotSupportedException();
        }
    }
}
