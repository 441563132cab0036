/*
 * Passes only when an Encounter instance exists and reports itself as a stair combat encounter.
 */
using UnityEngine;

[TaxonomyDescription("[DEBUG] Combat encounter that is mimicking a stair fight.")]
[TaxonomySlots(1, 1)]
public class ConditionStairEncounter : Condition
{
    public override bool Check()
    {
        return Encounter.Instance != null && Encounter.Instance.IsStairCombatEncounter;
    }
}
