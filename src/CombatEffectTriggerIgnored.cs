/*
 * Fires this trigger when the Controller on the effect's target reports that an effect was
 * ignored, and passes the reported container and target straight through. Apply subscribes
 * OnIgnored and Revert removes it; a target without a Controller gets no listener.
 */
using UnityEngine;

public class CombatEffectTriggerIgnored : CombatEffectTrigger
{
    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Controller component = a_context.Target.Targetable.GetComponent<Controller>();

            if (component != null)
            {
                component.OnIgnored += OnIgnored;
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
                component.OnIgnored -= OnIgnored;
            }
        }
    }

    private void OnIgnored(ICombatEffectContainer a_container, Targetable a_target)
    {
        Trigger(a_container, a_target, a_container.Source.transform);
    }
}
