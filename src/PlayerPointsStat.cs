/*
 * Tracks a player score clamped at zero. Its event hooks broadcast through EventManager only when
 * Category is Total; other categories skip the events and pass the modification straight to the
 * callback, if one was given. Per-category scores can therefore change without raising the global
 * points events.
 */
using Fentera;
using NodeCanvas.Framework;
using ParadoxNotion;
using UnityEngine;

/// <summary>
/// Special stat for player's points. This stat can be used to measure player's overall score.
/// </summary>
public class PlayerPointsStat : IntStat
{
    /// <summary>
    /// Defaults to the enum's zero value until set, and decides in every Trigger override whether
    /// events are raised.
    /// </summary>
    public ScoreCategoryEnum Category { get; set; }

    protected override int GetFinalValue( int a_diff )
    {
        // Floor of 0, e.g. a score of 3 with a diff of -5 becomes 0.
        return Mathf.Max( Value + a_diff, 0 );
    }

    public override string IconName { get { return "gui_endless_points_icon"; } }

    protected override void TriggerModifyEvent( StatModification<int> a_mod, System.Action<Agent> a_callback )
    {
        if( Category == ScoreCategoryEnum.Total )
        {
            EventManager.Trigger<PlayerStatEventOnModifyPoints>( Agent.Make( a_mod ), a_callback );
        }
        else if (a_callback != null)
        {
            a_callback( Agent.Make( a_mod ) );
        }
    }

    protected override void TriggerModifiedEvent( StatModification<int> a_mod, System.Action<Agent> a_callback )
    {
        if( Category == ScoreCategoryEnum.Total )
        {
            EventManager.Trigger<PlayerStatEventOnModifiedPoints>( Agent.Make( a_mod ), a_callback );
        }
        else if (a_callback != null)
        {
            a_callback( Agent.Make( a_mod ) );
        }
    }

    protected override void TriggerSimpleEvent( StatModification<int> a_mod, System.Action<Agent> a_callback )
    {
        if( Category == ScoreCategoryEnum.Total )
        {
            EventManager.Trigger<SimpleEventOnModifiedPoints>( Agent.Make( a_mod ), a_callback );
        }
        else if (a_callback != null)
        {
            a_callback( Agent.Make( a_mod ) );
        }
    }
}
