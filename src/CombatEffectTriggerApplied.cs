using UnityEngine;

/// <summary>
/// Triggers other combat effects once this is applied, e.g. when played or when buff is added
/// Temporarily triggered (i.e. activates and deactivates) if CombatEffect uses buff
/// </summary>
public class CombatEffectTriggerApplied : CombatEffectTrigger
{
    /// <summary>
    /// Trigger immediately since we are only being "Applied" (buff added or this is a sequence)
    /// </summary>
    /// <param name="a_context"></param>
    protected override void Apply(ApplyContext a_context)
    {
        // This fires once per Apply, using this effect's own Container and Source transform.
        // Revert is not overridden, so there is nothing to undo here.
        Trigger(Container, a_context.Target.Targetable, Source.transform);
    }
}
