using UnityEngine;

/// <summary>
/// Triggers combat effects when the target triggers a companion ability/emote
/// Target of combat effect is the target of the ability (CombatEffectTrigger.Entity only has no-op)
/// </summary>
public class CombatEffectTriggerCompanionAbility : CombatEffectTrigger
{
    /// <summary>
    /// Applies the effect component to the context.
    /// </summary>
    /// <param name="a_context"></param>
    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable)
        {
            var controller = a_context.Target.Targetable.GetComponent<PlayerController>();
            if (controller != null)
            {
                // Revert must detach from the same PlayerController. A second Apply without a
                // Revert makes each companion ability fire the trigger twice.
                controller.OnCompanionAbility += OnCompanionAbility;
            }
        }
    }

    /// <summary>
    /// Reverts the effect component on the context.
    /// </summary>
    /// <param name="a_context"></param>
    protected override void Revert(RevertContext a_context)
    {
        if (a_context.Target.Targetable)
        {
            var controller = a_context.Target.Targetable.GetComponent<PlayerController>();
            if (controller != null)
            {
                controller.OnCompanionAbility -= OnCompanionAbility;
            }
        }
    }

    private void OnCompanionAbility(Targetable a_target)
    {
        // This trigger is its own container, so Entity.Source resolves through its own Source. The
        // event's target serves as both target and origin.
        Trigger(this, a_target, a_target.transform);
    }
}
