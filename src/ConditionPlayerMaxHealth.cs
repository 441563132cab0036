/*
 * Compares the player's maximum health against m_maxHealth, inclusively, and returns false without
 * a player.
 */
using System;
using UnityEngine;

public class ConditionPlayerMaxHealth : Condition
{
    public enum MaxHealthCheckType
    {
        LessThanEqual,
        GreaterThanEqual
    }

    [SerializeField] private MaxHealthCheckType m_maxHealthCheckType;
    [SerializeField] private int m_maxHealth;
    public override bool Check()
    {
        Player player = Player.Instance;

        if (player == null)
        {
            return false;
        }

        // The integer threshold is promoted to float for the comparison, so 99.5 with
        // LessThanEqual 100 passes.
        float health = player.MaxHealth.Get();

        switch (m_maxHealthCheckType)
        {
            case MaxHealthCheckType.LessThanEqual:
                return (health <= m_maxHealth);
            case MaxHealthCheckType.GreaterThanEqual:
                return (health >= m_maxHealth);
            default:
                throw new NotSupportedException();
        }
    }
}
