/*
 * Defence stat for the combined total: reports DefenceType.Total for announcements. Each override
 * wraps the modification in an Agent and passes it with the callback to EventManager.Trigger under
 * a total-specific event type.
 */
using Fentera;
using NodeCanvas.Framework;
using System;

public class PlayerDefenceTotalStat : PlayerDefenceStat
{
    protected override DefenceType DefenceType
    {
        get
        {
            return DefenceType.Total;
        }
    }

    protected override void TriggerModifyEvent( StatModification<ModifiableFloat> a_mod, Action<Agent> a_callback )
    {
        EventManager.Trigger<PlayerStatEventOnModifyDefenceTotal>( Agent.Make( a_mod ), a_callback );
    }

    protected override void TriggerModifiedEvent( StatModification<ModifiableFloat> a_mod, Action<Agent> a_callback )
    {
        EventManager.Trigger<PlayerStatEventOnModifiedDefenceTotal>( Agent.Make( a_mod ), a_callback );
    }

    /// <summary>
    /// The float path raises the same on-modify event as the ModifiableFloat path.
    /// </summary>
    protected override void TriggerFloatEvent( StatModification<float> a_mod, Action<Agent> a_callback )
    {
        EventManager.Trigger<PlayerStatEventOnModifyDefenceTotal>( Agent.Make( a_mod ), a_callback );
    }
}
