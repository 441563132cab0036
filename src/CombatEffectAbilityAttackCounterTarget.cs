/*
 * Adds a fixed amount to AttackHitsRequired on a player's weapon or artifact Ability. There is no
 * Revert override, so the change stays. Targets without a PlayerController are skipped, and so is
 * an empty artifact slot.
 */
using UnityEngine;

public class CombatEffectAbilityAttackCounterTarget : CombatEffect
{
    #region Editor
    [SerializeField] private AbilitySource m_ability;
    [SerializeField] private int m_amount = 0;
    #endregion

    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            PlayerController controller = a_context.Target.Targetable.GetComponent<PlayerController>();
            if (controller != null)
            {
                Ability ability = null;
                switch (m_ability)
                {
                    case AbilitySource.Weapon:
                        // The weapon slot is read with no null check, while the artifact slot may
                        // be empty.
                        ability = controller.Inventory.Weapon.GetComponent<Ability>();
                        break;
                    case AbilitySource.Artifact:
                        if (controller.Inventory.Artifact != null)
                        {
                            ability = controller.Inventory.Artifact.GetComponent<Ability>();
                        }
                        break;
                    default:
                        // Any AbilitySource other than Weapon or Artifact throws.
                        throw new System.NotSupportedException();
                }
                if (ability != null)
                {
                    // A negative amount lowers the required hit count, and 0 leaves it unchanged.
                    ability.AttackHitsRequired += m_amount;
                }
            }
        }
    }

    public override string ToString()
    {
        return "Adds to the ability's attack counter target";
    }
}
