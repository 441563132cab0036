using UnityEngine;

/// <summary>
/// Mirrors the results of another condition with extended behavior (ie Inverse) and/or parameterized behavior (ie Target 1 vs Target 2)
/// </summary>
[TaxonomyDescription("Delegation to Conditions")]
public class ConditionProxy : Condition
{
    /// <summary>
    /// The result and stimulus mode come unchanged from this condition.
    /// </summary>
    [SerializeField] private Condition m_condition;

    public override Stimulus.Mode StimulusMode
    {
        get
        {
            if (m_condition == null)
            {
                // The log names the object missing its condition. The read below still runs.
                Debug.LogError("StimulusMode_get() - m_condition is null" + DebugUtils.GetGameObjectPathAndName(gameObject, this));
            }

            return m_condition.StimulusMode;
        }
    }

    public override bool Check()
    {
        return m_condition.Check();
    }
}
