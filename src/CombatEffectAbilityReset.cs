/*
 * Calls Reset with a configured percent on a player target's weapon or artifact Ability, and there
 * is no Revert. Targets without a PlayerController and an empty artifact slot are skipped, and any
 * AbilitySource other than Weapon or Artifact throws.
 */
using UnityEngine;

public class CombatEffectAbilityReset : CombatEffect
{
    #region Editor
    [SerializeField] private AbilitySource m_ability;
    /// <summary>
    /// Passed straight to Ability.Reset; it defaults to 1.
    /// </summary>
    [SerializeField] private float m_percent = 1f;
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
                        if (controller.Inventory.Artifact != null)
                        {
                            ability = controller.Inventory.Artifact.GetComponent<Ability>();
                        }
                        break;
                    default:
                        throw new System.NotSupportedException();
                }
                if (ability != null)
                {
                    ability.Reset(m_percent);
                }
            }
        }
    }

    public override string ToString()
    {
        return "Resets " + m_ability + " Ability";
    }
}
