/*
 * Mirrors the CanRiposte flag of the referenced ActionCounter, or false when none is assigned.
 */
using UnityEngine;

[TaxonomyDescription("Conditional On If A Counter Action Is Counting.")]
public class ConditionRiposte : Condition
{
    [SerializeField] private ActionCounter m_counter;

    public override bool Check()
    {
        if (m_counter == null) return false;

        return m_counter.CanRiposte;
    }
}
