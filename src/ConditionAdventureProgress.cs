/*
 * True when the number of completed adventures equals m_progress exactly, so it turns false once
 * more are completed. It is false without a Challenge instance.
 */
using UnityEngine;

public class ConditionAdventureProgress : Condition
{
    [SerializeField] int m_progress;

    public override bool Check()
    {
        var challenge = Challenge.Instance;
        if (challenge == null)
        {
            return false;
        }

        return challenge.AdventuresTrackingData.CompletedAdventures.Count == m_progress;
    }
}
