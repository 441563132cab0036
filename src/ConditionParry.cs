/*
 * Passes when the context actor's active stimulus is a hit whose angle relative to the actor lies
 * within the configured range.
 */
using UnityEngine;

public class ConditionParry : Condition
{
    [SerializeField] private BehaviourUtils.Context m_context;
    /// <summary>
    /// x is the inclusive lower bound and y the exclusive upper bound: (-45, 45) accepts -45 but
    /// rejects 45.
    /// </summary>
    [SerializeField] private Vector2 m_angle;
    
    public override bool Check()
    {
        Actor actor = BehaviourUtils.GetContextActor(this, m_context);

        if (ReferenceEquals(actor, null))
        {
            return false;
        }

        StimulusHit sHit = actor.ActiveStimulus as StimulusHit;

        if (sHit == null)
        {
            return false;
        }

        float angle = sHit.CalculateAngle(actor.transform, false);
        
        if ((angle < m_angle.x) || (angle >= m_angle.y))
        {
            return false;
        }

        return true;
    }
}
