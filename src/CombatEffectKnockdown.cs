/*
 * Knocks the target's Controller down once on Apply, passing this effect's container and scale;
 * the knockdown is a one-shot action with no matching undo in this class.
 */
using UnityEngine;


public class CombatEffectKnockdown : CombatEffect
{
    [SerializeField] private float m_scale = 1.0f;

    protected override void Apply(ApplyContext a_context)
    {
        if (a_context.Target.Targetable != null)
        {
            var controller = a_context.Target.Targetable.GetComponent<Controller>();
            if (controller != null)
            {
                controller.Knockdown(Container, m_scale);
            }
        }
    }

    public override string ToString()
    {
        return "Knocks the target down";
    }
}
