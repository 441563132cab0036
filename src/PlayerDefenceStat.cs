/*
 * Shared base for the per-slot defence stats: a modifiable float clamped to at least 1 that also
 * formats its own gain and loss announcements. Subclasses supply only their DefenceType and their
 * event raising. The DefenceType selects the localized slot name placed in the announcement
 * parameters. Integer announcement calls are cast to float and reuse the float paths.
 */
using NodeCanvas.Framework;
using System;
using UnityEngine;

public abstract class PlayerDefenceStat : ModifiableFloatStat, IAnnouncementStat<float>, IAnnouncementStat<int>
{
    protected abstract DefenceType DefenceType
    {
        get;
    }

    /// <summary>
    /// Floors the result at 1. Example: Value 3 with a diff of -5 gives -2, which is returned as 1.
    /// </summary>
    protected override ModifiableFloat GetFinalValue( ModifiableFloat a_diff )
    {
        return Mathf.Max( Value + a_diff, 1.0f );
    }

    /// <summary>
    /// No event type is raised here; the callback receives the wrapped modification directly.
    /// </summary>
    protected override void TriggerSimpleEvent( StatModification<ModifiableFloat> a_mod, Action<Agent> a_callback )
    {
        a_callback( Agent.Make( a_mod ) );
    }

    /// <summary>
    /// Maps each of the five defence types to its localized name; any other value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static IStringLibraryReader GetDefenceTypeName( DefenceType a_defenceType )
    {
        switch ( a_defenceType )
        {
            case DefenceType.Armour:
            {
                return GlobalStrings.Instance.Armour;
            }

            case DefenceType.Helm:
            {
                return GlobalStrings.Instance.Helm;
            }

            case DefenceType.Shield:
            {
                return GlobalStrings.Instance.Shield;
            }

            case DefenceType.Rings:
            {
                return GlobalStrings.Instance.Ring;
            }

            case DefenceType.Total:
            {
                return GlobalStrings.Instance.Total;
            }
        }

        throw new ArgumentOutOfRangeException( "a_defenceType", a_defenceType, null );
    }

    public string AnnouncementIcon
    {
        get
        {
            {
                // The default icon is used for every defence type.
                return Announcement.IconData.defaultIcon;
            }
        }
    }

    /// <summary>
    /// Both overloads delegate to the shared float and int stat helpers, passing this stat.
    /// </summary>
    public Announcement GetAnnouncement( float a_diff, ParadoxNotion.OperationMethod a_operation )
    {
        return FloatStat.GetAnnouncement( this, a_diff, a_operation );
    }

    public Announcement GetAnnouncement( int a_diff, ParadoxNotion.OperationMethod a_operation )
    {
        return IntStat.GetAnnouncement( this, a_diff, a_operation );
    }

    public IStringLibraryReader GetAnnouncementReader( float a_diff, ParadoxNotion.OperationMethod a_operation )
    {
        return FloatStat.GetAnnouncementReader( UIStrings.Instance.DefenceGain, UIStrings.Instance.DefenceLose, a_diff, a_operation );
    }

    public IStringLibraryReader GetAnnouncementReader( int a_diff, ParadoxNotion.OperationMethod a_operation )
    {
        return GetAnnouncementReader( ( float )a_diff, a_operation );
    }

    /// <summary>
    /// The first parameter is the difference; the second is the slot name, resolved against the
    /// global string library.
    /// </summary>
    public object[] GetAnnouncementParams( float a_diff )
    {
        return new object[]
            {
                a_diff,
                new StringReaderParam(
                        GetDefenceTypeName( DefenceType ),
                        GlobalStringLibrary.Instance )
            };
    }

    public object[] GetAnnouncementParams( int a_diff )
    {
        return GetAnnouncementParams( ( float )a_diff );
    }
}
