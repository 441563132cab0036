/*
 * Holds the player's maximum health as a modifiable float stat that never drops below 1. When the
 * maximum changes it pulls current health down to the new cap. Its modify and modified hooks raise
 * max-health events through EventManager. It also supplies the fortune-card titles and
 * announcement text, and the int announcement overloads cast to float and reuse the float path.
 */
using Fentera;
using NodeCanvas.Framework;
using ParadoxNotion;
using UnityEngine;

/// <summary>
/// Special stat for player's max health points. Maximum health points of player's avatar.
/// </summary>
public class PlayerMaxHealthStat : ModifiableFloatStat, IFortuneStat, IAnnouncementStat<float>, IAnnouncementStat<int>
{
    protected override void TriggerModifyEvent( StatModification<ModifiableFloat> a_mod, System.Action<Agent> a_callback)
    {
        EventManager.Trigger<PlayerStatEventOnModifyMaxHealth>( Agent.Make( a_mod ), a_callback );
    }

    /// <summary>
    /// The result is clamped to a floor of 1 so the maximum never reaches zero or goes negative,
    /// e.g. a value of 5 with a diff of -10 gives 1, not -5.
    /// </summary>
    protected override ModifiableFloat GetFinalValue(ModifiableFloat a_diff)
    {
        return Mathf.Max( Value + a_diff, 1 );
    }

    protected override void OnChanged()
    {
        base.OnChanged();
        //Bring the player's health back below max
        float newMax = Get();
        // Only lowers health; raising the maximum leaves current health untouched, e.g. health 8
        // with a new max of 6 becomes 6, while health 4 stays 4.
        if (Player.Instance.Health.Get() > newMax)
        {
            Player.Instance.Health.Set(newMax);
        }

    }
    /// <summary>
    /// The plain float modification path raises the same OnModifyMaxHealth event as the
    /// ModifiableFloat path, so listeners see one event type for both.
    /// </summary>
    protected override void TriggerFloatEvent(StatModification<float> a_mod, System.Action<Agent> a_callback)
    {
        EventManager.Trigger<PlayerStatEventOnModifyMaxHealth>(Agent.Make(a_mod), a_callback);
    }

    protected override void TriggerModifiedEvent(StatModification<ModifiableFloat> a_mod, System.Action<Agent> a_callback)
    {
        EventManager.Trigger<PlayerStatEventOnModifiedMaxHealth>(Agent.Make( a_mod ), a_callback );
    }

    /// <summary>
    /// Invokes the callback directly without raising any event.
    /// </summary>
    protected override void TriggerSimpleEvent(StatModification<ModifiableFloat> a_mod, System.Action<Agent> a_callback)
    {
        a_callback(Agent.Make( a_mod ));
    }

    public IStringLibraryReader GetName()
    {
        return GlobalStrings.Instance.MaxLife;
    }

    /// <summary>
    /// Only the Gain and Pain card types have titles; any other FortuneType throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public IStringLibraryReader GetFortuneTitle( FortuneCard.FortuneType a_type, FortuneStringLibrary a_fortuneStringLib )
    {
        switch( a_type )
        {
            case FortuneCard.FortuneType.Gain:
                return a_fortuneStringLib.MaxHealthGain;
            case FortuneCard.FortuneType.Pain:
                return a_fortuneStringLib.MaxHealthPain;
            default:
                throw new System.ArgumentOutOfRangeException( "a_type", a_type, null );
        }
    }

    public string AnnouncementIcon { get { return "gui_trait_max_health_icon"; } }

    public Announcement GetAnnouncement( float a_diff, OperationMethod a_operation )
    {
        return FloatStat.GetAnnouncement( this, a_diff, a_operation );
    }

    public Announcement GetAnnouncement(int a_diff, OperationMethod a_operation)
    {
        return IntStat.GetAnnouncement( this, a_diff, a_operation );
    }

    public IStringLibraryReader GetAnnouncementReader( float a_diff, OperationMethod a_operation )
    {
        return FloatStat.GetAnnouncementReader( UIStrings.Instance.StatGain, UIStrings.Instance.StatLose, a_diff, a_operation );
    }

    public IStringLibraryReader GetAnnouncementReader( int a_diff, OperationMethod a_operation )
    {
        // Casting to float means int and float diffs choose between the same gain and lose
        // strings.
        return GetAnnouncementReader( (float)a_diff, a_operation );
    }

    public object[] GetAnnouncementParams(float a_diff)
    {
        // The parameters are the diff followed by the max-life name, wrapped as a string-library
        // reader parameter.
        return new object[] { a_diff, new StringReaderParam( GlobalStrings.Instance.MaxLife, GlobalStringLibrary.Instance ) };
    }

    public object[] GetAnnouncementParams(int a_diff)
    {
        return GetAnnouncementParams( (float)a_diff );
    }
}
