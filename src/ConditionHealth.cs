/*
 * Compares the health ratio of the destroyable resolved from the configured context against a
 * threshold. It returns false when no destroyable resolves.
 */
using System;
using UnityEngine;

public class ConditionHealth : Condition
{
    public enum HealthCheckType
    {
        LessThanEqual,
        GreaterThanEqual
    }
    
    [SerializeField] private BehaviourUtils.Context m_context;
    [SerializeField] private HealthCheckType m_healthCheckType;
    /// <summary>
    /// Both comparisons are inclusive: with m_ratio 0.25 and LessThanEqual, a ratio of exactly 0.25
    /// passes.
    /// </summary>
    [SerializeField] private float m_ratio;

    public override bool Check()
    {
        Destroyable destroyable = BehaviourUtils.GetContextDestroyable(this, m_context);

        if (ReferenceEquals(destroyable, null))
        {
            return false;
        }

        float ratio = destroyable.HealthRatio;

        switch (m_healthCheckType)
        {
            case HealthCheckType.LessThanEqual:
                return ratio <= m_ratio;
            case HealthCheckType.GreaterThanEqual:
                return ratio >= m_ratio;
            default:
                throw new NotSupportedException();
        }
    }
}
