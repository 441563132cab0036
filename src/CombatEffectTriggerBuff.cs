using UnityEngine;

/// <summary>
/// Triggers combat effects when the target receives buff from another combat effect.
/// Target of combat effect is the target of the buff (CombatEffectTrigger.Entity only has no-op)
/// </summary>
public class CombatEffectTriggerBuff : CombatEffectTrigger
{
    /// <summary>
    /// Buff events that we may be interested in
    /// </summary>
    public enum TriggerCategory
    {
        Added,
        Removed
    }

    [SerializeField]
    private TriggerCategory m_category = TriggerCategory.Added;
    [SerializeField]
    private CombatEffectBuff m_buffEffect;

    /// <summary>
    /// Applies the effect component to the context.
    /// </summary>
    /// <param name="a_context"></param>
    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable)
        {
            var controller = a_context.Target.Targetable.GetComponent<Controller>();
            if (controller != null)
            {
                // There is no default case, so an unlisted category subscribes nothing. Revert
                // reads m_category again, so it must not change between Apply and Revert.
                switch(m_category)
                {
                    case TriggerCategory.Added:
                        controller.OnBuffAdded += OnBuff;
                        break;
                    case TriggerCategory.Removed:
                        controller.OnBuffRemoved += OnBuff;
                        break;
                }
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
            var controller = a_context.Target.Targetable.GetComponent<Controller>();
            if (controller != null)
            {
                switch (m_category)
                {
                    case TriggerCategory.Added:
                        controller.OnBuffAdded -= OnBuff;
                        break;
                    case TriggerCategory.Removed:
                        controller.OnBuffRemoved -= OnBuff;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Buffs from any other effect are ignored; the check is a reference comparison with
    /// m_buffEffect. The buff's effect becomes the container, so Entity.Source resolves through it,
    /// and the buffed object's transform is the origin.
    /// </summary>
    private void OnBuff(CombatBuff a_buff, Controller a_controller)
    {
        //make sure the effect that created this buff is what we care about
        if(a_buff.Effect == m_buffEffect)
        {
            var targetable = a_controller.GetComponent<Targetable>();
            Trigger(a_buff.Effect, targetable, targetable.transform);
        }       
    }
}
