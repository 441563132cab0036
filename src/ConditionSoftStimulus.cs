/*
 * Delegates to the context actor's IsSoftStimulusActive with the configured key and time window,
 * 0.3 by default. It fails when no actor is resolved.
 */
using UnityEngine;

[TaxonomyDescription("Condition true if applying a softstimulus stimulus.")]
[TaxonomySlots(0, 1)]
public class ConditionSoftStimulus : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context;
    [SerializeField] private string m_softStimulusKey;
    [SerializeField] private float m_timeRange = 0.3f;

    public override bool Check()
    {
        Actor contextActor = BehaviourUtils.GetContextActor(this, m_context);
        if (object.ReferenceEquals(contextActor, null))
        {
            return false;
        }

        return contextActor.IsSoftStimulusActive(m_softStimulusKey, m_timeRange);
    }
}
