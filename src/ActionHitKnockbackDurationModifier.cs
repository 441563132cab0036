/*
 * Gives hit durations by delegating to the controller's knockback-duration calculation, unchanged
 * otherwise.
 */
using UnityEngine;

public class ActionHitKnockbackDurationModifier : ActionHitDurationModifier
{
    public override float GetDuration(Controller a_controller, float a_duration)
    {
        return a_controller.CalculateKnockbackDuration(a_duration);
    }
}
