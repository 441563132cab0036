/*
 * Queues one text announcement whose string comes from the owning graph's string library. The info
 * preview and the announcement both read the library through the StringLibrary property.
 * OnValidate gives the text a library key when it has none, so the string has an entry to live in.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Encounter")]
[Name("Queue Text Announcement")]
public class QueueTextAnnouncementTask : QueueAnnouncementTask {
    [SerializeField, HideInInspector]
    [IncludeParseVariables]
    public VariableString m_text = new VariableString();

    protected override string info {
        get {
            string text = "Queue Announcement Text:\n";
            text += m_text.GetPreview(StringLibrary);
            return text;
        }
    }

    /// <summary>
    /// Null when the owning system does not implement IStringLibraryOwner.
    /// </summary>
    private StringLibrary StringLibrary {
        get {
            IStringLibraryOwner owner = ownerSystem as IStringLibraryOwner;
            if (owner == null) {
                return null;
            }
            return owner.StringLibrary;
        }
    }

    /// <summary>
    /// Yields exactly one announcement; the icon and colour scheme come from the inherited task
    /// settings.
    /// </summary>
    protected override IEnumerable<Announcement> GetAnnoucements() {
        yield return new Announcement((IStringLibraryReader)m_text, StringLibrary, IconData, ColourSchemeKey);
    }

    protected override void OnValidate(ITaskSystem newOwnerSystem) {
        // If our text string has no key, add one to the library for this task and assign it
        if (!m_text.HasKey) {
            // Keys are added only when the new owner is a Graph, because the key is built from
            // this task's node ID.
            Graph graph = newOwnerSystem as Graph;
            if (graph != null) {
                StringLibrary library = StringLibrary;
                // For example, a node with ID 12 gets the key "ANN_12".
                StringLibraryEntry entry = library.AddKey("ANN_" + node.ID);
                m_text.SetKey(entry.Key, library);
            }
        }
    }

    public override string StringBBValidate(Encounter a_encounterPrefab) {
        return base.StringBBValidate(a_encounterPrefab);
    }
}
