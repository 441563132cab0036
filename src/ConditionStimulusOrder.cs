/*
 * Passes when the context actor's active stimulus is a StimulusOrder whose Order equals m_order.
 * It fails for no actor or any other stimulus type. StimulusMode is always Exclusive.
 */
using UnityEngine;

[TaxonomyDescription("Checks For A Specific Order From Order Stimulus")]
public class ConditionStimulusOrder : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context = BehaviourUtils.Context.Owner;
    [SerializeField] private string m_order;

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

        StimulusOrder stimulusOrder = contextActor.ActiveStimulus as StimulusOrder;
        if (stimulusOrder == null)
        {
            return false;
        }

        return stimulusOrder.Order == m_order;
    }
}
