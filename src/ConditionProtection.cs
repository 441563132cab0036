/*
 * Compares the context's Protection health with m_value, as either at most or at least. The health
 * is read as an absolute value or as a ratio. When no Protection is found, health counts as 0.
 * LessThanEqual then passes for any non-negative value, and GreaterThanEqual passes only for
 * values of 0 or below.
 */
using UnityEngine;

[TaxonomyDescription("Checks To See If A Protection Has A Certain Value.")]
public class ConditionProtection : Condition
{
    public enum Comparision
    {
        LessThanEqual = 0,
        GreaterThanEqual = 1
    }

    [SerializeField] private BehaviourUtils.Context m_context = BehaviourUtils.Context.Owner;
    [SerializeField] private Comparision m_comparison;
    [SerializeField] private float m_value;
    [SerializeField] private bool m_isRatio;

    public override bool Check()
    {
        Protection protection = BehaviourUtils.GetContextProtection(this, m_context);
        if (object.ReferenceEquals(protection, null))
        {
            // Example: m_value 5 with no protection gives 0 <= 5, true for LessThanEqual, and 0 >=
            // 5, false for GreaterThanEqual.
            switch (m_comparison)
            {
                case Comparision.LessThanEqual: return 0 <= m_value;
                case Comparision.GreaterThanEqual: return 0 >= m_value;
                default: throw new System.NotImplementedException();
            }
        }

        // The same m_value is read on whichever scale this flag picks, HealthRatio or raw Health,
        // so switching the flag changes what the number means.
        if (m_isRatio)
        {
            float ratio = protection.HealthRatio;
            switch (m_comparison)
            {
                case Comparision.LessThanEqual: return ratio <= m_value;
                case Comparision.GreaterThanEqual: return ratio >= m_value;
                default: throw new System.NotImplementedException();
            }
        }
        else
        {
            float health = protection.Health;
            switch (m_comparison)
            {
                case Comparision.LessThanEqual: return health <= m_value;
                case Comparision.GreaterThanEqual: return health >= m_value;
                default: throw new System.NotImplementedException();
            }
        }
    }
}
