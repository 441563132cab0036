/*
 * Tests the context actor's active StimulusHit against a chain of filters, failing at the first
 * that does not hold. The filters are combat category, hit ID, blocked flag, block breaker and hit
 * source. StimulusMode is always Exclusive.
 */
using UnityEngine;

[TaxonomyDescription("Checks For A Stimulus With A Specific Hit ID Type")]
public class ConditionStimulusHit : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context = BehaviourUtils.Context.Owner;
    [SerializeField, HideInInspector] private CombatCategory m_categories = CombatCategory.AnyCategory;
    [SerializeField] private string m_hitId;
    [SerializeField] private bool m_blocked;
    [SerializeField] private bool m_onlyBlockBreaker;
    [SerializeField] private bool m_onlyHitSelf;
    [SerializeField] private bool m_ignoreCategories;

    public override Stimulus.Mode StimulusMode
    {
        get { return Stimulus.Mode.Exclusive; }
    }

    public CombatCategory Categories
    {
        get { return m_categories; }
        set { m_categories = value; }
    }

    public override bool Check()
    {
        Actor contextActor = BehaviourUtils.GetContextActor(this, m_context);
        if (object.ReferenceEquals(contextActor, null))
        {
            return false;
        }

        StimulusHit stimulusHit = contextActor.ActiveStimulus as StimulusHit;
        if (stimulusHit == null)
        {
            return false;
        }

        // Passes when the container's category shares any bit with m_categories, which defaults to
        // AnyCategory.
        if (!m_ignoreCategories && (stimulusHit.Effect.Container.Category & m_categories) == 0)
        {
            return false;
        }

        // An empty ID accepts any hit; otherwise string.Compare, which is culture-sensitive and
        // case-sensitive, must report equality.
        if (!string.IsNullOrEmpty(m_hitId) && string.Compare(m_hitId, stimulusHit.Id) != 0)
        {
            return false;
        }

        // Must match exactly, so with m_blocked false a blocked hit fails.
        if (m_blocked != stimulusHit.Blocked)
        {
            return false;
        }

        if (m_onlyBlockBreaker && !stimulusHit.BlockBreaker)
        {
            return false;
        }

        if (m_onlyHitSelf)
        {
            // A hit with no source still passes; otherwise the source must be the context's own
            // targetable.
            if (!object.ReferenceEquals(stimulusHit.Effect.Source, null)
                && !object.ReferenceEquals(stimulusHit.Effect.Source, BehaviourUtils.GetContextTargetable(this, m_context)))
            {
                return false;
            }
        }

        return true;
    }
}
