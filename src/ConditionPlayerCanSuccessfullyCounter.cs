/*
 * Passes when an enemy within the player's default attack range currently has a counter action
 * available. It also passes when the player holds a projectile owner to reflect, or a reflectable
 * projectile that is not expiring. Otherwise, or without a player controller, it fails.
 */
using UnityEngine;

public class ConditionPlayerCanSuccessfullyCounter : Condition
{
    /// <summary>
    /// Overrides the evaluation cost with a fixed 50; the check runs a radius query over enemy
    /// targetables.
    /// </summary>
    public override int CheckCost
    {
        get { return 50; }
    }

    public override bool Check()
    {
        PlayerController controller = PlayerController.Instance;
        
        if (!controller)
        {
            return false;
        }
        
        Targetable targetableWithCounter = null;
        Targetable playerTargetable = controller.GetComponent<Targetable>();
        // The query collects enemy-team targetables within the default attack range around the
        // player.
        BetterList<Targetable> potentialCounterEnemies = playerTargetable.EnumerateWithinRadius(controller.Combat.DefaultAttackRange, playerTargetable.GetEnemyTeams());
        for (int i = 0; i < potentialCounterEnemies.size; ++i)
        {
            Targetable potentialCounterEnemy = potentialCounterEnemies[i];
            // The scan stops at the first enemy with a counter action; which enemy matched is not
            // used beyond the null test.
            if (ActionCounter.GetAction(potentialCounterEnemy) != null)
            {
                targetableWithCounter = potentialCounterEnemy;
                break;
            }
        }

        if (targetableWithCounter != null)
        {
            return true;
        }

        // the below condition is needed when the enemy has
        // already begun their attack animation before the player
        // begins their reflect action
        if (controller.ProjectileOwnerToReflect != null ||
            (controller.ProjectileToReflect && !controller.ProjectileToReflect.IsExpiring))
        {
            return true;
        }
        
        return false;
    }
}
