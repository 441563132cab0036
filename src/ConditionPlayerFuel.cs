/*
 * Compares the player's current fuel against m_fuel, inclusively. For example, 5 fuel with
 * GreaterThanEqual 5 passes, while 4 fails. It returns false without a player, and an unrecognised
 * check type throws.
 */
using System;
using UnityEngine;

public class ConditionPlayerFuel : Condition
{
    public enum FuelCheckType
    {
        LessThanEqual,
        GreaterThanEqual
    }

    [SerializeField] private FuelCheckType m_fuelCheckType;
    [SerializeField] private int m_fuel;
    public override bool Check()
    {
        Player player = Player.Instance;

        if (player == null)
        {
            return false;
        }

        int fuel = player.Fuel.Get();

        switch (m_fuelCheckType)
        {
            case FuelCheckType.LessThanEqual:
                return (fuel <= m_fuel);
            case FuelCheckType.GreaterThanEqual:
                return (fuel >= m_fuel);
            default:
                throw new NotSupportedException();
        }
    }
}
