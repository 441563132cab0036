/*
 * Triggers the named effect on the player camera's effect set with the camera's model. Normally
 * this needs a target whose controller's IgnoreHits is exactly zero; m_applyWithoutTarget skips
 * that check entirely.
 */
using UnityEngine;
using Fentera.Cameras;

public class CombatEffectShake : CombatEffect
{
    [SerializeField]
    private string m_shakeEffect;

    [SerializeField]
    private bool m_applyWithoutTarget;

    protected override void Apply(ApplyContext a_context)
    {
        if (m_applyWithoutTarget || (a_context.Target.Targetable != null && a_context.Target.Targetable.Controller.IgnoreHits == 0))
        {
            PlayerCamera instance = PlayerCamera.Instance;
            instance.EffectSet.Trigger(m_shakeEffect, instance.Model);
        }
    }

    public override string ToString()
    {
        return "Shakes the camera";
    }
}
