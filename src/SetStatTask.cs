/*
 * Behaviour-tree action tasks that change a stat, either a plain int stat or the base, offset or
 * multiplier part of a modifiable float or int stat. Each OnExecute finishes straight away through
 * OnSetComplete when the stat is inactive. Otherwise an Execute method reads the current value and
 * applies the inherited Operate. It writes the result back with a completion callback and, when
 * m_announce is on, queues an Announcement on the owning EncounterTree. If the owner system
 * implements IStatModSource, its source is passed to every setter. The Execute methods are public,
 * so callers can apply the same configured operation to any stat they pass in.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

/// <summary>
/// Operates on a plain int stat; subclasses choose which stat through Stat.
/// </summary>
public abstract class SetStatIntTask : SetIntTaskTemplate
{
    /// <summary>
    /// Announcing starts switched on here, unlike the two modifiable variants, whose parameters are
    /// constructed without an initial value.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_announce = new BBParameter<bool>(true);

    /// <summary>
    /// Optional icon override, used only when its sprite name is set and differs from
    /// Announcement.IconData.defaultIcon.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    [IncludeParseVariables]
    public Announcement.IconData m_announceIconData = new Announcement.IconData();

    protected abstract IStat<int> Stat { get; }

    /// <summary>
    /// An inactive stat is left untouched and the task completes at once. Otherwise completion
    /// waits for the setter's callback, and the lambda ignores its Agent argument.
    /// </summary>
    protected override void OnExecute()
    {
        if (!Stat.Active)
        {
            OnSetComplete();
        }
        else
        {
            ExecuteOn(Stat, c => OnSetComplete());
        }
    }

    /// <summary>
    /// Computes the new value, queues the announcement and only then calls Set, so the announcement
    /// is built from the computed value rather than from a reading taken after the write.
    /// a_callback is forwarded to Set and may be null.
    /// </summary>
    public void ExecuteOn(IStat<int> a_stat, Action<Agent> a_callback = null)
    {
        IStatModSource statModSource = null;
        // statModSource stays null unless the owning system implements IStatModSource.
        if (ownerSystem is IStatModSource statModSourceOwner)
        {
            statModSource = statModSourceOwner.StatModSource;
        }

        int oldValue = a_stat.Get();
        int newValue = Operate(oldValue);

        if (m_announce)
        {
            // Both casts must succeed, the stat implementing IAnnouncementStat<int> and the owner
            // being an EncounterTree. If either fails, nothing is queued even though m_announce is
            // on.
            if (a_stat is IAnnouncementStat<int> announcementStat)
            {
                if (ownerSystem is EncounterTree encounter)
                {
                    // The signed change is passed on; for example, old 7 and new 4 give -3.
                    int difference = newValue - oldValue;
                    Announcement announcement = announcementStat.GetAnnouncement(
                        difference,
                        Operation);
                    // If the sprite name is unset, none, empty or the default icon, the icon
                    // chosen by GetAnnouncement is kept.
                    if (!m_announceIconData.SpriteName.isNull &&
                        !m_announceIconData.SpriteName.isNone &&
                        !string.IsNullOrEmpty(m_announceIconData.SpriteName) &&
                        m_announceIconData.SpriteName !=
                        Announcement.IconData.defaultIcon)
                    {
                        announcement.Icon = m_announceIconData;
                    }
                    encounter.Announcements.Page.Enqueue(announcement);
                }
            }
        }

        a_stat.Set(newValue, a_callback, statModSource);
    }
}

/// <summary>
/// Float variant in which the inherited Modifiable setting picks whether Operate acts on the base
/// value, the offset or the multiplier.
/// </summary>
public abstract class SetStatModifiableFloatTask : SetModifiableFloatTaskTemplate
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_announce = new BBParameter<bool>();

    [SerializeField]
    [HideInInspector]
    [IncludeParseVariables]
    public Announcement.IconData m_announceIconData = new Announcement.IconData();

    /// <summary>
    /// Label for the value being edited: StatName, plus " Offset" or " Multiplier" when that part
    /// is targeted. For example, Offset on a stat named Armor gives "Armor Offset", while Base
    /// gives the bare name.
    /// </summary>
    public override string ValueAString
    {
        get
        {
            string valueAString = StatName;
            if (Modifiable == ModifiableType.Offset)
            {
                valueAString += " Offset";
            }
            else if (Modifiable == ModifiableType.Multiplier)
            {
                valueAString += " Multiplier";
            }
            return valueAString;
        }
    }

    protected abstract IModifiableFloatStat Stat { get; }
    protected abstract string StatName { get; }

    /// <summary>
    /// Dispatches on Modifiable. Any value other than Base, Offset or Multiplier throws
    /// NotSupportedException instead of completing the task.
    /// </summary>
    protected override void OnExecute()
    {
        if(!Stat.Active)
        {
            OnSetComplete();
        }
        else
        {
            switch (Modifiable)
            {
                case ModifiableType.Base:
                {
                    ExecuteOnBase(Stat, c => OnSetComplete());
                    break;
                }
                case ModifiableType.Offset:
                {
                    ExecuteOnOffset(Stat, c => OnSetComplete());
                    break;
                }
                case ModifiableType.Multiplier:
                {
                    ExecuteOnMultiplier(Stat, c => OnSetComplete());
                    break;
                }
                default:
                    throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Same order as the int task: compute, announce, then Set.
    /// </summary>
    public void ExecuteOnBase(IModifiableFloatStat a_stat, Action<Agent> a_callback = null)
    {
        IStatModSource statModSource = null;
        if(ownerSystem is IStatModSource statModSourceOwner)
        {
            statModSource = statModSourceOwner.StatModSource;
        }

        float oldValue = a_stat.Get();
        float newValue = Operate(oldValue);

        if(m_announce)
        {
            Announce(a_stat, newValue, oldValue, Operation);
        }

        a_stat.Set(newValue, a_callback, statModSource);
    }

    /// <summary>
    /// Operate acts on the stored offset, not on the stat's value. The announcement compares Get()
    /// before and after SetOffset, so it reports the change in the resulting value: if Get() goes
    /// from 10 to 13, the difference passed on is 3, whatever the offset itself moved by. That is
    /// why announcing comes after the write here.
    /// </summary>
    public void ExecuteOnOffset(IModifiableFloatStat a_stat, Action<Agent> a_callback = null)
    {
        IStatModSource statModSource = null;
        if (ownerSystem is IStatModSource statModSourceOwner)
        {
            statModSource = statModSourceOwner.StatModSource;
        }

        float oldValue = a_stat.Get();
        a_stat.SetOffset(Operate(a_stat.GetOffset()), a_callback, statModSource);
        
        if(m_announce)
        {
            Announce(a_stat, a_stat.Get(), oldValue, Operation);
        }
    }

    /// <summary>
    /// Like ExecuteOnOffset but acting on the multiplier. The announced difference again comes from
    /// Get() read before and after SetMultiplier.
    /// </summary>
    public void ExecuteOnMultiplier(IModifiableFloatStat a_stat, Action<Agent> a_callback = null)
    {
        IStatModSource statModSource = null;
        if (ownerSystem is IStatModSource statModSourceOwner)
        {
            statModSource = statModSourceOwner.StatModSource;
        }

        float oldValue = a_stat.Get();
        a_stat.SetMultiplier(Operate(a_stat.GetMultiplier()), a_callback, statModSource);
        
        if(m_announce)
        {
            Announce(a_stat, a_stat.Get(), oldValue, Operation);
        }
    }

    /// <summary>
    /// Shared by the three Execute methods. It needs an IAnnouncementStat&lt;float&gt; and an
    /// EncounterTree owner, and it overrides the icon only when a non-default sprite name is set.
    /// </summary>
    private void Announce(IModifiableFloatStat a_stat, float a_newValue, float a_oldValue, OperationMethod a_operation)
    {
        if(a_stat is IAnnouncementStat<float> announcementStat)
        {
            if(ownerSystem is EncounterTree encounter)
            {
                float difference = a_newValue - a_oldValue;
                Announcement announcement = announcementStat.GetAnnouncement(difference, a_operation);
                if (!m_announceIconData.SpriteName.isNull &&
                    !m_announceIconData.SpriteName.isNone &&
                    !string.IsNullOrEmpty(m_announceIconData.SpriteName) &&
                    m_announceIconData.SpriteName != Announcement.IconData.defaultIcon)
                {
                    announcement.Icon = m_announceIconData;
                }
                encounter.Announcements.Page.Enqueue(announcement);
            }
        }
    }
}

/// <summary>
/// Int counterpart of SetStatModifiableFloatTask, with the same dispatch, write order and
/// announcement rules.
/// </summary>
public abstract class SetStatModifiableIntTask : SetModifiableIntTaskTemplate
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_announce = new BBParameter<bool>();

    [SerializeField]
    [HideInInspector]
    [IncludeParseVariables]
    public Announcement.IconData m_announceIconData = new Announcement.IconData();

    public override string ValueAString
    {
        get
        {
            string valueAString = StatName;
            if (Modifiable == ModifiableType.Offset)
            {
                valueAString += " Offset";
            }
            else if (Modifiable == ModifiableType.Multiplier)
            {
                valueAString += " Multiplier";
            }
            return valueAString;
        }
    }

    protected abstract IModifiableIntStat Stat { get; }
    protected abstract string StatName { get; }

    protected override void OnExecute()
    {
        if (!Stat.Active)
        {
            OnSetComplete();
        }
        else
        {
            switch (Modifiable)
            {
                case ModifiableType.Base:
                {
                    ExecuteOnBase(Stat, c => OnSetComplete());
                    break;
                }
                case ModifiableType.Offset:
                {
                    ExecuteOnOffset(Stat, c => OnSetComplete());
                    break;
                }
                case ModifiableType.Multiplier:
                {
                    ExecuteOnMultiplier(Stat, c => OnSetComplete());
                    break;
                }
                default:
                    throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Reads, operates, announces from the computed value, then writes.
    /// </summary>
    public void ExecuteOnBase(IModifiableIntStat a_stat, Action<Agent> a_callback = null)
    {
        IStatModSource statModSource = null;
        if(ownerSystem is IStatModSource statModSourceOwner)
        {
            statModSource = statModSourceOwner.StatModSource;
        }

        int oldValue = a_stat.Get();
        int newValue = Operate(oldValue);

        if(m_announce)
        {
            Announce(a_stat, newValue, oldValue, Operation);
        }

        a_stat.Set(newValue, a_callback, statModSource);
    }

    /// <summary>
    /// Operate acts on the offset. The announced difference is Get() after SetOffset minus Get()
    /// before it.
    /// </summary>
    public void ExecuteOnOffset(IModifiableIntStat a_stat, Action<Agent> a_callback = null)
    {
        IStatModSource statModSource = null;
        if (ownerSystem is IStatModSource statModSourceOwner)
        {
            statModSource = statModSourceOwner.StatModSource;
        }

        int oldValue = a_stat.Get();
        a_stat.SetOffset(Operate(a_stat.GetOffset()), a_callback, statModSource);
        
        if(m_announce)
        {
            Announce(a_stat, a_stat.Get(), oldValue, Operation);
        }
    }

    /// <summary>
    /// Operate acts on the multiplier. The announced difference is Get() after SetMultiplier minus
    /// Get() before it.
    /// </summary>
    public void ExecuteOnMultiplier(IModifiableIntStat a_stat, Action<Agent> a_callback = null)
    {
        IStatModSource statModSource = null;
        if(ownerSystem is IStatModSource statModSourceOwner)
        {
            statModSource = statModSourceOwner.StatModSource;
        }

        int oldValue = a_stat.Get();
        a_stat.SetMultiplier(Operate(a_stat.GetMultiplier()), a_callback, statModSource);
        
        if(m_announce)
        {
            Announce(a_stat, a_stat.Get(), oldValue, Operation);
        }
    }

    /// <summary>
    /// Requires IAnnouncementStat&lt;int&gt; on the stat and an EncounterTree owner. The difference
    /// is computed in int arithmetic.
    /// </summary>
    private void Announce(IModifiableIntStat a_stat, int a_newValue, int a_oldValue, OperationMethod a_operation)
    {
        if(a_stat is IAnnouncementStat<int> announcementStat)
        {
            if(ownerSystem is EncounterTree encounter)
            {
                int difference = a_newValue - a_oldValue;
                Announcement announcement = announcementStat.GetAnnouncement(difference, a_operation);
                if (!m_announceIconData.SpriteName.isNull &&
                    !m_announceIconData.SpriteName.isNone &&
                    !string.IsNullOrEmpty(m_announceIconData.SpriteName) &&
                    m_announceIconData.SpriteName != Announcement.IconData.defaultIcon)
                {
                    announcement.Icon = m_announceIconData;
                }
                encounter.Announcements.Page.Enqueue(announcement);
            }
        }
    }
}
