/*
 * Passes when the context resolves to an AIController whose PoliteCombat flag is set. Other
 * controller types fail.
 */
using UnityEngine;

public class ConditionPoliteCombat : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context;
    
    public override bool Check()
    {
        AIController aiController = BehaviourUtils.GetContextController(this, m_context) as AIController;

        if (ReferenceEquals(aiController, null))
        {
            return false;
        }

        return aiController.PoliteCombat;
    }
}
