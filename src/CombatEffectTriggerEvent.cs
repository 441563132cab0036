/*
 * Fires this trigger when the Controller on the effect's target raises a combat event whose name
 * equals m_event, which is set in the inspector. Apply subscribes OnCombatEvent and Revert removes
 * it.
 */
using UnityEngine;

public class CombatEffectTriggerEvent : CombatEffectTrigger
{
    [SerializeField]
    private string m_event;

    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Controller component = a_context.Target.Targetable.GetComponent<Controller>();

            if (component != null)
            {
                component.OnCombatEvent += OnCombatEvent;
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
                component.OnCombatEvent -= OnCombatEvent;
            }
        }
    }

    private void OnCombatEvent(ICombatEffectContainer a_container, Controller a_controller, string a_event)
    {
        // C# string equality is ordinal and case-sensitive, so "Parry" does not match "parry".
        if (a_event == m_event)
        {
            // The target is the Targetable on the controller that raised the event, not the
            // container's source.
            Targetable target = a_controller.GetComponent<Targetable>();
            Trigger(a_container, target, a_container.Source.transform);
        }
    }
}
