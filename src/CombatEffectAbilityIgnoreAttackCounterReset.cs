/*
 * Keeps a counter on a player's weapon or artifact Ability: Apply increments
 * IgnoreAttackCounterReset and Revert decrements it. Both find the ability through GetAbility.
 * Because this is a count rather than a flag, overlapping applications stack and each Revert
 * removes one.
 */
using UnityEngine;

public class CombatEffectAbilityIgnoreAttackCounterReset : CombatEffect
{
    #region Editor
    [SerializeField] private AbilitySource m_ability;
    #endregion

    /// <summary>
    /// Returns null when there is no Targetable, no PlayerController or an empty artifact slot. Any
    /// other AbilitySource throws.
    /// </summary>
    private Ability GetAbility(CombatTarget a_target)
    {
        if (a_target.Targetable == null)
            return null;
        
        PlayerController controller = a_target.Targetable.GetComponent<PlayerController>();
        if (controller == null)
            return null;

        switch (m_ability)
        {
            case AbilitySource.Weapon:
                return controller.Inventory.Weapon.GetComponent<Ability>();
            case AbilitySource.Artifact:
                return controller.Inventory.Artifact == null ? null : controller.Inventory.Artifact.GetComponent<Ability>();
            default:
                throw new System.NotSupportedException();
        }
    }
    protected override void Apply(ApplyContext a_context)
    {
        Ability ability = GetAbility(a_context.Target);
        if (ability != null)
        {
            ability.IgnoreAttackCounterReset++;
        }

    }
    protected override void Revert(RevertContext a_context)
    {
        // The ability is looked up again, so if the player's equipment changed in between, the
        // decrement lands on the ability equipped now.
        Ability ability = GetAbility(a_context.Target);
        if (ability != null)
        {
            ability.IgnoreAttackCounterReset--;
        }
    }

    public override string ToString()
    {
        return "Ignores the target ability's attack counter reset";
    }
}
