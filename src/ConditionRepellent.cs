/*
 * Passes when the context controller's targetable has an AI target whose repellent level is above
 * zero; fails when no controller is resolved.
 */
using UnityEngine;

[TaxonomyDescription("Check if current context repellent level > 0")]
public class ConditionRepellent : Condition
{
    [SerializeField]
    private BehaviourUtils.Context m_context = BehaviourUtils.Context.Owner;

    public override bool Check()
    {
        Controller controller = BehaviourUtils.GetContextController(this, m_context);
        if (object.ReferenceEquals(controller, null)) return false;

        return controller.Targetable.AITarget.RepellentLevel > 0;
    }
}
