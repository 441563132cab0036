/*
 * Fires this trigger when the Controller on the effect's target reports damage, and exposes the
 * damage amount while the trigger runs. Apply adds the OnDamaged handler to that Controller and
 * Revert removes it.
 */
using UnityEngine;

public class CombatEffectTriggerDamaged : CombatEffectTrigger
{
    private float m_damageAmount = 0;

    public float DamageAmount { get { return m_damageAmount; } }

    protected override void Apply(CombatEffect.ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            Controller component = a_context.Target.Targetable.GetComponent<Controller>();

            if (component != null)
            {
                component.OnDamaged += OnDamaged;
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
                component.OnDamaged -= OnDamaged;
            }
        }
    }

    private void OnDamaged(Destroyable.Damage a_damage, Destroyable a_destroyable)
    {
        // Set before Trigger so that code reached from Trigger can read DamageAmount, then reset
        // to 0. A 12-point hit therefore reads 12 only during that call and 0 at any other time.
        m_damageAmount = a_damage.Amount;

        // Unity's GetComponent returns null when the damaged object has no Targetable, so the
        // Trigger target can be null.
        Targetable target = a_destroyable.GetComponent<Targetable>();
        Trigger(a_damage.Container, target, a_damage.Container.Source.transform);

        m_damageAmount = 0;
    }
}
