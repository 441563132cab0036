/*
 * Checks whether the context actor's active stimulus is of, or derives from, the type named by
 * m_stimulusTypeName. The type is resolved once in Awake. StimulusMode is always Exclusive.
 */
using UnityEngine;

[TaxonomyDescription("Checks For A Specified Stimulus Type")]
public class ConditionStimulus : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context = BehaviourUtils.Context.Owner;
    [SerializeField] private string m_stimulusTypeName;

    private System.Type m_stimulusType;

    public override Stimulus.Mode StimulusMode
    {
        get { return Stimulus.Mode.Exclusive; }
    }

    private void Awake()
    {
        if (!string.IsNullOrEmpty(m_stimulusTypeName))
        {
            string actionName = m_stimulusTypeName;
            // A name Type.GetType cannot resolve leaves the type null, and Check then always
            // fails.
            m_stimulusType = System.Type.GetType(actionName);
        }
    }

    public override bool Check()
    {
        Actor contextActor = BehaviourUtils.GetContextActor(this, m_context);
        if (contextActor == null)
        {
            return false;
        }

        Stimulus stimulus = contextActor.ActiveStimulus;
        if (stimulus == null)
        {
            return false;
        }

        // IsAssignableFrom accepts the named type itself and any subclass of it.
        if (m_stimulusType != null && m_stimulusType.IsAssignableFrom(stimulus.GetType()))
        {
            return true;
        }

        return false;
    }
}
