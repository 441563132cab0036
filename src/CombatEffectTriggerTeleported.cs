/*
 * Fires this trigger when the Controller on the effect's target reports a teleport. Apply
 * subscribes OnTeleported and Revert removes it; a target without a Controller is skipped.
 */
using UnityEngine;

public class CombatEffectTriggerTeleported : CombatEffectTrigger
{
    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Controller component = a_context.Target.Targetable.GetComponent<Controller>();

            if (component != null)
            {
                component.OnTeleported += OnTeleported;
            }
        }
    }

    protected override void Revert(CombatEffect.RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Controller component = a_context.Target.Targetable.GetComponent<Controller>();

            if (component != null)
            {
                component.OnTeleported -= OnTeleported;
            }
        }
    }

    private void OnTeleported(ICombatEffectContainer a_container, Controller a_controller)
    {
        // The Trigger target is the Targetable on the teleported controller, with the container's
        // source transform as the third argument.
        Targetable target = a_controller.GetComponent<Targetable>();
        Trigger(a_container, target, a_container.Source.transform);
    }
}
