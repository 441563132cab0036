/*
 * Fires this trigger when the Controller on the effect's target enters the single disable state
 * chosen in m_state. Apply adds the shared OnDisabled handler to the matching Controller event and
 * Revert removes it from that same event. The two switches must stay in step, because an event
 * handled in one switch and missing from the other would leave a handler attached.
 */
using UnityEngine;

public class CombatEffectTriggerDisabled : CombatEffectTrigger
{
    /// <summary>
    /// Chooses which of the five Controller events is observed. A value not listed in the switch
    /// creates no subscription.
    /// </summary>
    [SerializeField]
    private DisabledState m_state;

    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Controller component = a_context.Target.Targetable.GetComponent<Controller>();

            if (component != null)
            {
                switch (m_state)
                {
                    case DisabledState.Stunned:
                        component.OnStunned += OnDisabled;
                        break;

                    case DisabledState.Prone:
                        component.OnProne += OnDisabled;
                        break;

                    case DisabledState.Frozen:
                        component.OnFrozen += OnDisabled;
                        break;

                    case DisabledState.Snared:
                        component.OnSnared += OnDisabled;
                        break;

                    case DisabledState.Exhausted:
                        component.OnExhausted += OnDisabled;
                        break;
                }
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
                // Must mirror the switch in Apply. If m_state changes between Apply and Revert,
                // the handler is removed from a different event than the one it was added to.
                switch (m_state)
                {
                    case DisabledState.Stunned:
                        component.OnStunned -= OnDisabled;
                        break;

                    case DisabledState.Prone:
                        component.OnProne -= OnDisabled;
                        break;

                    case DisabledState.Frozen:
                        component.OnFrozen -= OnDisabled;
                        break;

                    case DisabledState.Snared:
                        component.OnSnared -= OnDisabled;
                        break;

                    case DisabledState.Exhausted:
                        component.OnExhausted -= OnDisabled;
                        break;
                }
            }
        }
    }

    private void OnDisabled(ICombatEffectContainer a_container, Controller a_controller)
    {
        // When the disable comes without a container, the trigger passes itself as the container
        // and uses the controller's own transform. A stun that has a container uses the
        // container's source transform instead.
        Trigger(a_container == null ? this : a_container, a_controller.GetComponent<Targetable>(), a_container == null ? a_controller.transform : a_container.Source.transform);
    }
}
