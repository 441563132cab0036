/*
 * Subclasses supply the float stat. On execution the task works out the new value with the
 * template's operation and, when announcing inside an encounter, queues an announcement of the
 * change. It then sets the stat, passing the owning graph as modification source, and ends only
 * when the stat's set callback fires. An inactive stat is left untouched and the task ends at
 * once.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

// The float twin of SetStatIntTask: sets a stat seen as a float, announcing the change in an encounter.
public abstract class SetStatFloatTask : SetFloatTaskTemplate
{
    [SerializeField]
    [HideInInspector]
    public BBParameter<bool> m_announce = new BBParameter<bool>(true);

    [SerializeField]
    [HideInInspector]
    [IncludeParseVariables]
    public Announcement.IconData m_announceIconData = new Announcement.IconData();

    protected abstract IStat<float> Stat { get; }

    protected override void OnExecute()
    {
        // An inactive stat keeps its value, and the task still reports success.
        if (!Stat.Active)
        {
            OnSetComplete();
        }
        else
        {
            // The action ends only inside the callback handed to Set, so it keeps running until
            // the stat reports that the change is done.
            ExecuteOn(Stat, c => OnSetComplete());
        }
    }

    public void ExecuteOn(IStat<float> a_stat, Action<Agent> a_callback = null)
    {
        // Stays null when the owning graph is not an IStatModSource, and Set then receives no
        // source.
        IStatModSource statModSource = null;
        if (ownerSystem is IStatModSource statModSourceOwner)
        {
            statModSource = statModSourceOwner.StatModSource;
        }

        float oldValue = a_stat.Get();
        float newValue = Operate(oldValue);

        if (m_announce)
        {
            if (a_stat is IAnnouncementStat<float> announcementStat)
            {
                if (ownerSystem is EncounterTree encounter)
                {
                    // The announcement is given the difference, worked out before Set: old 10, Add
                    // 5 gives a delta of 5, and Set 4 gives -6.
                    Announcement announcement = announcementStat.GetAnnouncement(newValue - oldValue, Operation);
                    // The configured icon replaces the announcement's own only when its sprite
                    // name is a real, non-empty value other than the default icon.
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

        // Runs whether or not an announcement was queued, and always after one was.
        a_stat.Set(newValue, a_callback, statModSource);
    }
}
