/*
 * Fires this trigger whenever the PlayerController on the effect's target reports a counter. Apply
 * subscribes OnCountered to that controller's event and Revert removes the same handler, so
 * non-player targets never fire it.
 */
using UnityEngine;

public class CombatEffectTriggerCountered : CombatEffectTrigger
{
    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            PlayerController component = a_context.Target.Targetable.GetComponent<PlayerController>();

            if (component != null)
            {
                component.OnCountered += OnCountered;
            }
        }
    }

    protected override void Revert(CombatEffect.RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            PlayerController component = a_context.Target.Targetable.GetComponent<PlayerController>();

            if (component != null)
            {
                component.OnCountered -= OnCountered;
            }
        }
    }

    /// <summary>
    /// Passes the reported container and target straight through and uses the container's source
    /// transform as the third Trigger argument.
    /// </summary>
    private void OnCountered(ICombatEffectContainer a_container, Targetable a_target)
    {
        Trigger(a_container, a_target, a_container.Source.transform);
    }
}
