/*
 * Overrides the target's AI targeting priority while the effect is active. On apply it also points
 * every hostile AI at the target: it walks all CombatManager targets and sets the Target of each
 * AIController whose relationship, seen from the target, is Enemy. Revert only resets the
 * priority, so AI controllers that were redirected keep that target.
 */
using UnityEngine;

public class CombatEffectTargetedPriority : CombatEffect
{
    [SerializeField]
    private int m_value;

    protected override void Apply(ApplyContext a_context)
    {
        Targetable targetable = a_context.Target.Targetable;
        if (targetable == null)
        {
            return;
        }
        AITarget component = targetable.GetComponent<AITarget>();
        if (!(component == null))
        {
            component.OverridePriority(m_value);
            {
                // Only reached when the target has an AITarget, so targets without one redirect no
                // AI.
                foreach (Targetable item in CombatManager.Instance.Targets)
                {
                    if (targetable.GetRelationship(item) == RelationshipType.Enemy)
                    {
                        AIController aIController = item.AIController;
                        if (aIController != null)
                        {
                            aIController.Target = targetable;
                        }
                    }
                }
                return;
            }
        }
    }

    protected override void Revert(RevertContext a_context)
    {
        Targetable targetable = a_context.Target.Targetable;
        if (targetable == null)
        {
            return;
        }
        AITarget component = targetable.GetComponent<AITarget>();
        if (component != null)
        {
            component.ResetPriority();
        }
    }

    public override string ToString()
    {
        return "Sets the target's targeted priority";
    }
}
