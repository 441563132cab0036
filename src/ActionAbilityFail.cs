/*
 * Makes the ability on the actor's equipped weapon or artifact fail, then ends the action on the
 * first frame Process runs.
 */
using System;
using UnityEngine;
using AnimatorParameter = UnityEngine.AnimatorControllerParameter;
using AnimatorParameterType = UnityEngine.AnimatorControllerParameterType;
using Fentera;

public class ActionAbilityFail : Fentera.Action
{
    [SerializeField]
    AbilitySource m_abilitySource;
    
    PlayerController Controller
    {
        get
        {
            return Actor.GetComponent<PlayerController>();
        }
    }
    
    /// <summary>
    /// Gets the Ability component from the inventory slot chosen by m_abilitySource. Any other enum
    /// value throws NotSupportedException, so a bad setting fails as soon as Begin reads this.
    /// </summary>
    Ability Ability
    {
        get
        {
            switch (m_abilitySource)
            {
                case (AbilitySource.Weapon):
                    return Controller.Inventory.Weapon.GetComponent<Ability>();
                case (AbilitySource.Artifact):
                    return Controller.Inventory.Artifact.GetComponent<Ability>();
                default:
                    throw new NotSupportedException();
            }
        }
    }

    public override bool Begin()
    {
        if (!base.Begin())
            return false;

        var ability = Ability;
        ability.Fail();
        return true;
    }
    
    public override bool Process()
    {
        if (!base.Process())
            return false;
        
        // Completes and returns false as soon as the base Process lets it run, so the action lasts
        // one processed tick at most.
        Complete();
        return false;
    }
}
