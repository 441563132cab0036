/*
 * Looks up the ability granted by the player's current weapon or artifact, optionally narrowed to
 * one ability subclass. It returns null when there is no player or item, when the item's ability
 * is disabled, or when the subclass does not match.
 */
using System;

public static class PlayerUtils 
{
    /// <summary>
    /// Uses the controller singleton; a missing instance yields null rather than an exception.
    /// </summary>
    public static Ability GetPlayerAbility(AbilitySource a_source, AbilityCategory a_category)
    {
        PlayerController controller = PlayerController.Instance;
        if(object.ReferenceEquals(controller, null))
        {
            return null;
        }

        return GetPlayerAbility(controller, a_source, a_category);
    }

    public static Ability GetPlayerAbility(PlayerController a_controller, AbilitySource a_source, AbilityCategory a_category)
    {
        // Source None returns null early, while any other source not handled in the switch below
        // throws.
        if(a_controller == null || a_source == AbilitySource.None)
        {
            return null;
        }

        Ability ability = null;

        switch(a_source)
        {
            case AbilitySource.Weapon:
            {
                Weapon weapon = a_controller.Inventory.Weapon;
                // Any non-zero value in the disable field suppresses the ability, leaving it null.
                if(object.ReferenceEquals(weapon, null) == false && a_controller.DisableWeaponAbility == 0)
                {
                    ability = weapon.Ability;
                }
            } break;

            case AbilitySource.Artifact:
            {
                Artifact artifact = a_controller.Inventory.Artifact;
                if(object.ReferenceEquals(artifact, null) == false && a_controller.DisableArtifactAbility == 0)
                {
                    ability = artifact.Ability;
                }
            } break;

            default: throw new NotSupportedException();
        }
        
        // The category acts as a type filter: an ability requested as Melee that is not an
        // AbilityMelee becomes null, and None returns the ability as it is.
        switch(a_category)
        {
            case AbilityCategory.None: break;
            
            case AbilityCategory.Self:      ability = ability as AbilitySelf;       break;
            case AbilityCategory.Melee:     ability = ability as AbilityMelee;      break;
            case AbilityCategory.Ranged:    ability = ability as AbilityRanged;     break;
            case AbilityCategory.Thrown:    ability = ability as AbilityThrown;     break;

            default: throw new NotSupportedException();
        }

        return ability;
    }
}
