/*
 * Passes when the controller resolved from the configured context has a nonzero IgnoreHits value,
 * and fails when none resolves.
 */
using UnityEngine;

public class ConditionIgnoreHits : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context;

    public override bool Check()
    {
        Controller controller = BehaviourUtils.GetContextController(this, m_context);
        
        if (ReferenceEquals(controller, null))
        {
            return false;
        }

        return controller.IgnoreHits != 0;
    }
}
