/*
 * Defence stat for the shield slot: reports DefenceType.Shield for announcements. Each override
 * wraps the modification in an Agent and passes it with the callback to EventManager.Trigger under
 * a shield-specific event type.
 */
using Fentera;
using NodeCanvas.Framework;
using System;

public class PlayerDefenceShieldStat : PlayerDefenceStat
{
    protected override DefenceType DefenceType
    {
        get
        {
            return DefenceType.Shield;
        }
    }

    protected override void TriggerModifyEvent( StatModification<ModifiableFloat> a_mod, Action<Agent> a_callback )
    {
        EventManager.Trigger<PlayerStatEventOnModifyDefenceShield>( Agent.Make( a_mod ), a_callback );
    }

    protected override void TriggerModifiedEvent( StatModification<ModifiableFloat> a_mod, Action<Agent> a_callback )
    {
        EventManager.Trigger<PlayerStatEventOnModifiedDefenceShield>( Agent.Make( a_mod ), a_callback );
    }

    /// <summary>
    /// The float path raises the same on-modify event as the ModifiableFloat path.
    /// </summary>
    protected override void TriggerFloatEvent( StatModification<float> a_mod, Action<Agent> a_callback )
    {
        EventManager.Trigger<PlayerStatEventOnModifyDefenceShield>( Agent.Make( a_mod ), a_callback );
    }
}
