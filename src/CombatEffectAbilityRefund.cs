/*
 * Calls Refund on a player target's weapon or artifact Ability, and nothing is reverted. Targets
 * without a PlayerController and an empty artifact slot are skipped. Any AbilitySource other than
 * Weapon or Artifact throws.
 */
using UnityEngine;

public class CombatEffectAbilityRefund : CombatEffect
{
    #region Editor
    [SerializeField] private AbilitySource m_ability;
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
                        ability = controller.Inventory.Weapon.GetComponent<Ability>();
                        break;
                    case AbilitySource.Artifact:
                        ability = controller.Inventory.Artifact != null ? controller.Inventory.Artifact.GetComponent<Ability>() : null;
                        break;
                    default:
                        throw new System.NotSupportedException();
                }
                if (ability != null)
                {
                    ability.Refund();
                }
            }
        }
    }

    public override string ToString()
    {
        // Builds the text from the enum name, e.g. "Refunds Weapon Ability".
        return "Refunds " + m_ability + " Ability";
    }
}
