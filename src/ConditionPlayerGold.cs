/*
 * Compares the player's current gold against m_gold, inclusively. For example, 100 gold with
 * GreaterThanEqual 100 passes, while 99 fails. It returns false without a player, and an
 * unrecognised check type throws.
 */
using System;
using UnityEngine;

public class ConditionPlayerGold : Condition
{
    public enum GoldCheckType
    {
        LessThanEqual,
        GreaterThanEqual
    }

    [SerializeField] private GoldCheckType m_goldCheckType;
    [SerializeField] private int m_gold;
    public override bool Check()
    {
        Player player = Player.Instance;

        if (player == null)
        {
            return false;
        }

        int gold = player.Gold.Get();

        switch (m_goldCheckType)
        {
            case GoldCheckType.LessThanEqual:
                return (gold <= m_gold);
            case GoldCheckType.GreaterThanEqual:
                return (gold >= m_gold);
            default:
                throw new NotSupportedException();
        }
    }
}
