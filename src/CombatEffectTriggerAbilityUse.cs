using UnityEngine;

/// <summary>
/// Triggers combat effects when the target uses an ability.
/// Target of combat effect is the target of the ability (CombatEffectTrigger.Entity only has no-op)
/// </summary>
public class CombatEffectTriggerAbilityUse : CombatEffectTrigger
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
                // Revert removes the handler from the same PlayerController type. Targets without
                // one get neither call.
                controller.OnAbilityUse += OnAbilityUse;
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
                controller.OnAbilityUse -= OnAbilityUse;
            }
        }
    }

    private void OnAbilityUse(Ability a_ability, Targetable a_target)
    {
        // The ability acts as the container, so Entity.Source resolves to the ability's source.
        // The effects originate at that source's transform.
        Trigger(a_ability, a_target, a_ability.Source.transform);
    }
}
