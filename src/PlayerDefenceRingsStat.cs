/*
 * Defence stat for the rings slot: reports DefenceType.Rings for announcements. Each override
 * wraps the modification in an Agent and passes it with the callback to EventManager.Trigger under
 * a rings-specific event type.
 */
using Fentera;
using NodeCanvas.Framework;
using System;

public class PlayerDefenceRingsStat : PlayerDefenceStat
{
    protected override DefenceType DefenceType
    {
        get
        {
            return DefenceType.Rings;
        }
    }

    protected override void TriggerModifyEvent( StatModification<ModifiableFloat> a_mod, Action<Agent> a_callback )
    {
        EventManager.Trigger<PlayerStatEventOnModifyDefenceRings>( Agent.Make( a_mod ), a_callback );
    }

    protected override void TriggerModifiedEvent( StatModification<ModifiableFloat> a_mod, Action<Agent> a_callback )
    {
        EventManager.Trigger<PlayerStatEventOnModifiedDefenceRings>( Agent.Make( a_mod ), a_callback );
    }

    /// <summary>
    /// The float path raises the same on-modify event as the ModifiableFloat path.
    /// </summary>
    protected override void TriggerFloatEvent( StatModification<float> a_mod, Action<Agent> a_callback )
    {
        EventManager.Trigger<PlayerStatEventOnModifyDefenceRings>( Agent.Make( a_mod ), a_callback );
    }
}
