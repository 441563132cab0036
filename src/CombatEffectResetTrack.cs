/*
 * Resets the configured track effect on apply and skips silently when none is assigned; the target
 * plays no part.
 */
using UnityEngine;

public class CombatEffectResetTrack : CombatEffect
{
    [SerializeField]
    private CombatEffectTrack m_trackEffect;

    protected override void Apply(ApplyContext a_context)
    {
        if (!(m_trackEffect == null))
        {
            m_trackEffect.Reset();
        }
    }

    public override string ToString()
    {
        return "Resets a track effect";
    }
}
