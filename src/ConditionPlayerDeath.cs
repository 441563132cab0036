/*
 * Passes only when a player exists and its recorded death type equals the configured one.
 */
using UnityEngine;

public class ConditionPlayerDeath : Condition
{
    [SerializeField] private PlayerDeathType m_deathType;

    public override bool Check()
    {
        Player player = Player.Instance;

        if (player == null)
        {
            return false;
        }

        if (player.DeathType != m_deathType)
        {
            return false;
        }

        return true;
    }
}
