/*
 * Models the messages shown to the player during an encounter and how they are batched. An
 * Announcement bundles a string reader and library, a colour scheme key, an icon and format
 * parameters, and an AnnouncementQueue keeps announcements in the order they were added.
 * AnnouncementsCollection pairs a Page queue with an End queue. In Encounter.cs the Page queue is
 * shown when a page node is entered and the End queue when the outermost encounter finishes. Pass
 * moves entries from one queue or collection into another and empties the source, so pending
 * announcements can follow a nested encounter tree.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Announcement
{
    [System.Serializable]
    public class IconData
    {
        /// <summary>
        /// Sprite name used when IconData is built without a name; the SpriteName initializer reads
        /// it.
        /// </summary>
        public static readonly string defaultIcon = "icon_info_small";

        public IconData() { }
        /// <summary>
        /// Field initializers run before this body, so SpriteName already exists here and only its
        /// value is replaced.
        /// </summary>
        public IconData(string a_iconName)
        {
            SpriteName.value = a_iconName;
        }

        public NodeCanvas.Framework.BBParameter<string> SpriteName = new NodeCanvas.Framework.BBParameter<string>(defaultIcon);
    }

    /// <summary>
    /// Key stored by the constructors that take no colour scheme argument.
    /// </summary>
    public static readonly string DefaultColourSchemeKey = "#ANN";

    //====================================
    //          public members
    //====================================
    public IStringLibraryReader Reader;
    public StringLibrary Library;
    public string ColourSchemeKey;
    public IconData Icon;
    public object[] Params;

    //====================================
    //          Constructor
    //====================================
    public Announcement(IStringLibraryReader a_reader, StringLibrary a_lib, params object[] a_params)
    {
        Reader = a_reader;
        Library = a_lib;
        ColourSchemeKey = DefaultColourSchemeKey;
        Icon = new IconData();
        Params = a_params;
    }

    public Announcement(IStringLibraryReader a_reader, StringLibrary a_lib, string a_colourSchemeKey, params object[] a_params)
    {
        Reader = a_reader;
        Library = a_lib;
        ColourSchemeKey = a_colourSchemeKey;
        Icon = new IconData();
        Params = a_params;
    }

    public Announcement(IStringLibraryReader a_reader, StringLibrary a_lib, IconData a_iconData, params object[] a_params)
    {
        Reader = a_reader;
        Library = a_lib;
        ColourSchemeKey = DefaultColourSchemeKey;
        Icon = a_iconData;
        Params = a_params;
    }

    public Announcement(IStringLibraryReader a_reader, StringLibrary a_lib, IconData a_iconData, string a_colourSchemeKey, params object[] a_params)
    {
        Reader = a_reader;
        Library = a_lib;
        ColourSchemeKey = a_colourSchemeKey;
        Icon = a_iconData;
        Params = a_params;
    }

    /// <summary>
    /// Returns null when no encounter is running or the running encounter has no current tree.
    /// </summary>
    public static AnnouncementsCollection DefaultAnnouncementsCollection 
    {
        get
        {
            Encounter encounter = Encounter.Instance;
            if (encounter != null)
            {
                EncounterTree encounterTree = encounter.CurrentEncounterTree;
                if (encounterTree != null)
                {
                    return encounterTree.Announcements;
                }
            }
            return null;
        }
    }
}

public class AnnouncementQueue
{
    private List<Announcement> m_announcements = new List<Announcement>();

    public AnnouncementQueue()
    {

    }

    /// <summary>
    /// The list is copied, so later Enqueue or Clear calls on either queue leave the other alone;
    /// the Announcement objects themselves are shared.
    /// </summary>
    public AnnouncementQueue(AnnouncementQueue a_queue)
    {
        m_announcements = new List<Announcement>(a_queue.m_announcements);
    }

    public bool Any
    {
        get
        {
            return m_announcements.Count > 0;
        }
    }

    /// <summary>
    /// Count is reread on each step, so items appended while this enumerates are also yielded.
    /// </summary>
    public IEnumerable<Announcement> Announcements
    {
        get
        {
            for (int i = 0; i < m_announcements.Count; ++i)
            {
                yield return m_announcements[i];
            }
        }
    }

    /// <summary>
    /// Appends in order, then empties the source. Example: from holds [A, B] and to holds [C];
    /// afterwards to holds [C, A, B] and from is empty.
    /// </summary>
    public static void Pass(AnnouncementQueue a_from, AnnouncementQueue a_to)
    {
        foreach (Announcement announcement in a_from.Announcements)
        {
            a_to.Enqueue(announcement);
        }
        a_from.Clear();
    }

    public void Enqueue(Announcement a_announcement)
    {
        m_announcements.Add(a_announcement);
    }

    public void Clear()
    {
        m_announcements.Clear();
    }
}

public class AnnouncementsCollection
{
    /// <summary>
    /// Announcements shown alongside the page of a page node.
    /// </summary>
    private AnnouncementQueue m_page = new AnnouncementQueue();
    /// <summary>
    /// Announcements shown once when the outermost encounter ends.
    /// </summary>
    private AnnouncementQueue m_end = new AnnouncementQueue();

    public AnnouncementsCollection()
    {
    }

    public AnnouncementsCollection(AnnouncementsCollection a_collection)
    {
        m_page = new AnnouncementQueue(a_collection.m_page);
        m_end = new AnnouncementQueue(a_collection.m_end);
    }

    public AnnouncementQueue Page
    {
        get
        {
            return m_page;
        }
    }

    public AnnouncementQueue End
    {
        get
        {
            return m_end;
        }
    }

    /// <summary>
    /// Nothing is moved, and a_from is not touched, when a_target is null.
    /// </summary>
    public static void Pass(AnnouncementsCollection a_from, AnnouncementsCollection a_target)
    {
        if (a_target != null)
        {
            AnnouncementQueue.Pass(a_from.m_page, a_target.m_page);
            AnnouncementQueue.Pass(a_from.m_end, a_target.m_end);
        }
    }
}
