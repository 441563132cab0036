/*
 * Adds m_hitCountModifier to the HitCount of one of the player's combat tiers on Apply and
 * subtracts it on Revert, so paired calls restore the original count; targets without a
 * PlayerController are skipped.
 */
using UnityEngine;
using System.Collections.Generic;


public class CombatEffectPlayerCombatTier : CombatEffect
{
    /// <summary>
    /// Index into player.Combat.Tiers; it must lie within the list, or the List indexer throws.
    /// </summary>
    [SerializeField] private int m_tier;
    [SerializeField] private int m_hitCountModifier;


    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var player = a_context.Target.Targetable.GetComponent<PlayerController>();
            if (player != null)
            {
                List<PlayerCombatTier> tiers = player.Combat.Tiers;
                tiers[m_tier].HitCount += m_hitCountModifier;
            }
        }
    }

    protected override void Revert(RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var player = a_context.Target.Targetable.GetComponent<PlayerController>();
            if (player != null)
            {
                List<PlayerCombatTier> tiers = player.Combat.Tiers;
                tiers[m_tier].HitCount -= m_hitCountModifier;
            }
        }
    }

    public override string ToString()
    {
        return "Confuses the target";
    }
}
