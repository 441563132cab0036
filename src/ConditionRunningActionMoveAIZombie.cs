/*
 * Passes when the context actor's running ActionMoveAIZombie is in any flagged move state. With a
 * category mask set, it must also share a category. If an action instance is assigned, it must
 * also be running and pass the same test. Both the instance and the actor's running action then
 * have to match.
 */
using UnityEngine;

[TaxonomyDescription("Checks to see if the running action is using a specific MoveState.")]
public class ConditionRunningActionMoveAIZombie : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context = BehaviourUtils.Context.Owner;
    [SerializeField] private ActionMoveAIZombie m_actionInstance;
    [SerializeField, HideInInspector] private Fentera.Action.Category m_categories = Fentera.Action.Category.None;
    [EnumFlags] [SerializeField] private ActionMoveAIZombie.State m_moveState;

    public Fentera.Action.Category Categories
    {
        get { return m_categories; }
        set { m_categories = value; }
    }

    public override bool Check()
    {
        if (!object.ReferenceEquals(m_actionInstance, null))
        {
            if (!m_actionInstance.IsRunning)
            {
                return false;
            }

            if (!CheckAction(m_actionInstance))
            {
                return false;
            }
        }
        
        Actor contextActor = BehaviourUtils.GetContextActor(this, m_context);
        if (object.ReferenceEquals(contextActor, null))
        {
            return false;
        }
        
        // This may be a different object from m_actionInstance; it is tested on its own, and a
        // null result fails inside CheckAction.
        var runningAction = contextActor.GetRunningAction<ActionMoveAIZombie>();
        if (!CheckAction(runningAction))
        {
            return false;
        }

        return true;
    }

    private bool CheckAction(ActionMoveAIZombie action)
    {
        if (object.ReferenceEquals(action, null))
        {
            return false;
        }

        if (m_categories != Fentera.Action.Category.None && (action.Categories & m_categories) == 0)
        {
            return false;
        }
      
        // m_moveState is a flag set: any bit shared with the current state passes, so an empty
        // mask always fails.
        return (m_moveState & action.CurrentState) != 0;
    }
}
