/*
 * Fires an unmanaged shader animation event on the target's animator, using one string on apply
 * and another on revert. Both paths need a Targetable, a Controller with a non-null Model and
 * Animator, and obtainable AnimatorEvents, or nothing fires. The Model is only checked for
 * presence, and the two methods differ only in the string they send.
 */
using UnityEngine;

public class CombatEffectShaderAnimatorEvent : CombatEffect
{
    [SerializeField]
    private string m_applyStringParameter;

    [SerializeField]
    private string m_revertStringParameter;

    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Controller component = a_context.Target.Targetable.GetComponent<Controller>();
            if (component != null && component.Model != null && component.Animator != null)
            {
                AnimatorEvents animatorEvents = component.Animator.GetAnimatorEvents();
                if (animatorEvents != null)
                {
                    animatorEvents.TriggerUnmanagedShaderAnimationEvent(m_applyStringParameter);
                }
            }
        }
    }

    protected override void Revert(RevertContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Controller component = a_context.Target.Targetable.GetComponent<Controller>();
            if (component != null && component.Model != null && component.Animator != null)
            {
                AnimatorEvents animatorEvents = component.Animator.GetAnimatorEvents();
                if (animatorEvents != null)
                {
                    animatorEvents.TriggerUnmanagedShaderAnimationEvent(m_revertStringParameter);
                }
            }
        }
    }

    public override string ToString()
    {
        return "Emulate shader event on target's animator";
    }
}
