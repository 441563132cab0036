/*
 * Passes when the context actor's active stimulus is a StimulusAction whose action and event both
 * match. The action must be the referenced instance itself, and the event must equal m_event.
 * StimulusMode is always Exclusive.
 */
using UnityEngine;

[TaxonomyDescription("Checks For A Stimulus With A Specific Action And Event Type")]
public class ConditionStimulusAction : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context = BehaviourUtils.Context.Owner;
    [SerializeField] private Fentera.Action m_actionInstance;
    [SerializeField] private ActionEvent m_event;

    public override Stimulus.Mode StimulusMode
    {
        get { return Stimulus.Mode.Exclusive; }
    }

    public override bool Check()
    {
        Actor contextActor = BehaviourUtils.GetContextActor(this, m_context);
        if (object.ReferenceEquals(contextActor, null))
        {
            return false;
        }

        StimulusAction stimulusAction = contextActor.ActiveStimulus as StimulusAction;
        if (stimulusAction == null)
        {
            return false;
        }

        // Compared by reference: with no instance assigned, this passes only for a stimulus whose
        // Action is also null.
        if (!object.ReferenceEquals(m_actionInstance, stimulusAction.Action))
        {
            return false;
        }

        if (m_event != stimulusAction.Event)
        {
            return false;
        }

        return true;
    }
}
