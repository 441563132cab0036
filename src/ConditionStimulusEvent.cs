/*
 * Passes when the context actor's active stimulus is a StimulusEvent whose Event equals m_event.
 * It fails for no actor or any other stimulus type. StimulusMode is always Exclusive.
 */
using UnityEngine;

[TaxonomyDescription("Checks For A Specific Stimulus Event From StimulusAction")]
public class ConditionStimulusEvent : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context = BehaviourUtils.Context.Owner;
    [SerializeField] private string m_event;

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

        StimulusEvent stimulusEvent = contextActor.ActiveStimulus as StimulusEvent;
        if (stimulusEvent == null)
        {
            return false;
        }

        return stimulusEvent.Event == m_event;
    }
}
