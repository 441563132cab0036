/*
 * Measures how long it has been since the context controller was last hit and compares that
 * inclusively with m_time. It returns false when no controller resolves.
 */
using System;
using UnityEngine;

public class ConditionHitByTime : Condition
{
    public enum TimeCheckType
    {
        LessThanEqual,
        GreaterThanEqual
    }
    
    [SerializeField] private BehaviourUtils.Context m_context;
    [SerializeField] private TimeCheckType m_timeCheckType;
    [SerializeField] private float m_time;

    public override bool Check()
    {
        Controller controller = BehaviourUtils.GetContextController(this, m_context);

        if (ReferenceEquals(controller, null))
        {
            return false;
        }

        // LastHitByTime is read on the Time.time clock: for a hit at 10.0 and now 11.5, elapsed is
        // 1.5, so LessThanEqual with m_time 2 passes.
        float elapsed = Time.time - controller.LastHitByTime;

        switch (m_timeCheckType)
        {
            case TimeCheckType.LessThanEqual:
                return elapsed <= m_time;
            case TimeCheckType.GreaterThanEqual:
                return elapsed >= m_time;
            default:
                throw new NotSupportedException();
        }
    }
}
