/*
 * Passes when the context actor's active stimulus is a StimulusProtection whose captured state
 * equals m_state. It fails for no actor or any other stimulus type.
 */
using UnityEngine;

[TaxonomyDescription("Checks For A Specific State From Protection Stimulus")]
public class ConditionStimulusProtection : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context = BehaviourUtils.Context.Owner;
    [SerializeField] private ProtectionAttachment.State m_state;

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

        StimulusProtection stimulusProtection = contextActor.ActiveStimulus as StimulusProtection;
        if (stimulusProtection == null)
        {
            return false;
        }

        // Reads the stimulus's CapturedState rather than looking up any attachment directly.
        return stimulusProtection.CapturedState == m_state;
    }
}
