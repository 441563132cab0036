/*
 * Compares the player's current food against m_food, inclusively. For example, 3 food with
 * LessThanEqual 3 passes, while 4 fails. It returns false without a player, and an unrecognised
 * check type throws.
 */
using System;
using UnityEngine;

public class ConditionPlayerFood : Condition
{
    public enum FoodCheckType
    {
        LessThanEqual,
        GreaterThanEqual
    }

    [SerializeField] private FoodCheckType m_foodCheckType;
    [SerializeField] private int m_food;
    public override bool Check()
    {
        Player player = Player.Instance;

        if (player == null)
        {
            return false;
        }

        int food = player.Food.Get();
        
        switch (m_foodCheckType)
        {
            case FoodCheckType.LessThanEqual:
                return (food <= m_food);
            case FoodCheckType.GreaterThanEqual:
                return (food >= m_food);
            default:
                throw new NotSupportedException();
        }
    }
}
