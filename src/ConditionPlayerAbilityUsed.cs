/*
 * Compares an integer the player records for its last weapon or artifact use against m_value,
 * inclusively. It returns false without a player or when the source is None. An unrecognised
 * source or check type throws.
 */
using System;
using UnityEngine;

public class ConditionPlayerAbilityUsed : Condition
{
    public enum AbilityCheckType
    {
        LessThanEqual,
        GreaterThanEqual
    }

    [SerializeField] private AbilitySource m_abilitySource;
    [SerializeField] private AbilityCheckType m_abilityCheckType;
    [SerializeField] private int m_value;

    public override bool Check()
    {
        Player player = Player.Instance;

        if (player == null)
        {
            return false;
        }

        // Overwritten by the source switch before any comparison is made; the None case returns
        // early.
        int lastAbility = 0;

        // retrieve value
        switch (m_abilitySource)
        {
            case AbilitySource.None:
                return false;
            case AbilitySource.Weapon:
                lastAbility = player.LastCombatWeaponUsed;
                break;
            case AbilitySource.Artifact:
                lastAbility = player.LastCombatArtifactUsed;
                break;
            default:
                throw new NotSupportedException();
        }

        // With GreaterThanEqual and m_value 2, a recorded value of 2 passes and 1 fails.
        switch (m_abilityCheckType)
        {
            case AbilityCheckType.LessThanEqual:
                return (lastAbility <= m_value);
            case AbilityCheckType.GreaterThanEqual:
                return (lastAbility >= m_value);
            default:
                throw new NotSupportedException();
        }
    }
}
