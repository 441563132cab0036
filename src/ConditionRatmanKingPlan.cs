/*
 * Passes when the context actor is running an ActionPlanRatmanKing whose current state equals
 * m_state, and fails when there is no actor or no such running action.
 */
using UnityEngine;
using Fentera.ABC;

[TaxonomyDescription("Checks the current state of the Ratman King's action plan")]
public class ConditionRatmanKingPlan : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context = BehaviourUtils.Context.Owner;
    [SerializeField] private ActionPlanRatmanKing.State m_state;

    public override bool Check()
    {
        Actor actor = BehaviourUtils.GetContextActor(this, m_context);
        if (object.ReferenceEquals(actor, null)) return false;

        ActionPlanRatmanKing plan = actor.GetRunningAction<ActionPlanRatmanKing>();
        if (object.ReferenceEquals(plan, null)) return false;

        return plan.CurrentState == m_state;
    }
}
