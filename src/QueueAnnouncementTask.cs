/*
 * Base for actions that push announcements. Subclasses supply them through GetAnnoucements, and
 * OnExecute enqueues each one into the page or end queue of the default announcements collection,
 * as chosen by m_queueType. The action then ends.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

public abstract class QueueAnnouncementTask : ActionTask
{
    public enum QueueType
    {
        Default,
        EndOfEncounter
    }

    [SerializeField]
    [HideInInspector]
    public QueueType m_queueType;

    [SerializeField]
    [HideInInspector]
    [IncludeParseVariables]
    public Announcement.IconData m_iconData = new Announcement.IconData();

    [SerializeField]
    [HideInInspector]
    public string m_colourSchemeKey = Announcement.DefaultColourSchemeKey;

    protected Announcement.IconData IconData { get { return m_iconData; } }

    protected string ColourSchemeKey { get { return m_colourSchemeKey; } }

    /// <summary>
    /// Null when there is no default collection; otherwise the queue matching m_queueType.
    /// </summary>
    AnnouncementQueue Queue
    {
        get
        {
            AnnouncementsCollection defaultAnnouncementsCollection = Announcement.DefaultAnnouncementsCollection;
            if (defaultAnnouncementsCollection != null)
            {
                if (m_queueType == QueueType.Default)
                    return defaultAnnouncementsCollection.Page;
                else if (m_queueType == QueueType.EndOfEncounter)
                    return defaultAnnouncementsCollection.End;
            }
            return null;
        }
    }

    protected abstract IEnumerable<Announcement> GetAnnoucements();

    public virtual string StringBBValidate(Encounter a_encounterPrefab)
    {
        return TaskValidation.ValidateStringBBParameters(this, a_encounterPrefab);
    }

    /// <summary>
    /// Ends the action even when no queue is available; in that case GetAnnoucements is never
    /// enumerated.
    /// </summary>
    protected override void OnExecute()
    {
        AnnouncementQueue queue = Queue;
        if (queue != null)
        {
            foreach (Announcement announcement in GetAnnoucements())
                queue.Enqueue(announcement);
        }

        EndAction();
    }
}
