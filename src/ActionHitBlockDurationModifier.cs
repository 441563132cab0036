/*
 * Gives hit durations by delegating to the controller's block-duration calculation.
 */
using UnityEngine;

public class ActionHitBlockDurationModifier : ActionHitDurationModifier
{
    public override float GetDuration(Controller a_controller, float a_duration)
    {
        return a_controller.CalculateBlockDuration(a_duration);
    }
}
