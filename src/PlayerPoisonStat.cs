/*
 * Counts the player's poison stacks, clamped at zero, and raises poison modify, modified and
 * simple events through EventManager. The announcement reader chooses among start, increase, cure
 * and decrease strings from the sign of the diff and the current stack count.
 */
using Fentera;
using NodeCanvas.Framework;
using ParadoxNotion;

/// <summary>
/// Special stat for player's poison level. This stat is used to keep track of the player's current amount of poison.
/// </summary>
public class PlayerPoisonStat : IntStat, IAnnouncementStat<int>
{
    protected override int GetFinalValue(int a_diff)
    {
        // e.g. 2 stacks with a diff of -5 gives 0 rather than -3.
        int finalValue = System.Math.Max( Value + a_diff, 0 );
        
        return finalValue;
    }

    protected override void TriggerModifiedEvent(StatModification<int> a_mod, System.Action<Agent> a_callback)
    {
        EventManager.Trigger<PlayerStatEventOnModifiedPoison>(Agent.Make(a_mod), a_callback);
    }

    protected override void TriggerModifyEvent(StatModification<int> a_mod, System.Action<Agent> a_callback)
    {
        EventManager.Trigger<PlayerStatEventOnModifyPoison>(Agent.Make(a_mod), a_callback);
    }

    protected override void TriggerSimpleEvent(StatModification<int> a_mod, System.Action<Agent> a_callback)
    {
        EventManager.Trigger<SimpleEventOnModifiedPoison>( Agent.Make(a_mod), a_callback );
    }

    public string AnnouncementIcon { get { return "gui_trait_health_icon"; } }

    public Announcement GetAnnouncement( int a_diff, OperationMethod a_operation )
    {
        return IntStat.GetAnnouncement( this, a_diff, a_operation );
    }

    public object[] GetAnnouncementParams(int a_diff)
    {
        // The parameters are the diff followed by the poison-stack name as a string-library reader
        // parameter.
        return new object[] { a_diff, new StringReaderParam( GlobalStrings.Instance.PoisonStack, GlobalStringLibrary.Instance ) };
    }

    public IStringLibraryReader GetAnnouncementReader( int a_diff, OperationMethod a_operation )
    {
        // The choice below compares against the count returned by Get().
        int current = Get();

        // A zero diff counts as a gain.
        if( a_diff >= 0 )
        {
            // A gain onto zero stacks is a start, e.g. 0 stacks plus 2 reads as start, while 3
            // plus 2 reads as increase.
            if( current <= 0 )
            {
                return UIStrings.Instance.PoisonStackStart;
            }
            return UIStrings.Instance.PoisonStackIncrease;
        }
		// A loss that brings the count to zero or below is a cure, e.g. 3 stacks with -3 or -5; 3
		// with -1 is a decrease.
		if( current + a_diff <= 0 )
        {
            return UIStrings.Instance.PoisonStackCure;
        }
        return UIStrings.Instance.PoisonStackDecrease;
    }
}
