/*
 * Resolves a targetable from the first context, then resolves a second targetable relative to it,
 * and returns the first one's line of sight to the second. It fails when either is missing.
 */
using UnityEngine;

public class ConditionLOS : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context;
    /// <summary>
    /// With the default Target, the first targetable's AI controller's current target is used
    /// directly.
    /// </summary>
    [SerializeField] private BehaviourUtils.Context m_contextsContext = BehaviourUtils.Context.Target;

    public override bool Check()
    {
        Targetable targetable = BehaviourUtils.GetContextTargetable(this, m_context);

        if (ReferenceEquals(targetable, null))
        {
            return false;
        }

        Targetable targetableContext;
        // On the Target path, a targetable without an AIController, or one with no current target,
        // yields null and the condition fails.
        if (m_contextsContext == BehaviourUtils.Context.Target)
        {
            AIController controller = targetable.AIController;
            targetableContext = ReferenceEquals(controller, null) ? null : controller.Target;
        }
        else
        {
            targetableContext = BehaviourUtils.GetContextTargetable(targetable.gameObject, m_contextsContext);
        }

        if (ReferenceEquals(targetableContext, null))
        {
            return false;
        }

        return targetable.LOS(targetableContext);
    }
}
