/*
 * Resets the player's ability attack hit counter by m_resetPercent, for the ability chosen by
 * source and category. The apply target is ignored, and nothing happens when the player has no
 * such ability.
 */
using UnityEngine;

public class CombatEffectResetAbilityAttackCounter : CombatEffect
{
    [SerializeField]
    private AbilitySource m_source;

    [SerializeField]
    private AbilityCategory m_category;

    [SerializeField]
    private float m_resetPercent;

    protected override void Apply(ApplyContext a_context)
    {
        Ability playerAbility = PlayerUtils.GetPlayerAbility(m_source, m_category);
        if (playerAbility != null)
        {
            playerAbility.ResetAttackHitCounter(m_resetPercent);
        }
    }

    public override string ToString()
    {
        return "Reset the player's ability attack counter";
    }
}
