/*
 * Finds, in the agent slot only, the spices whose Id matches the prefab's Id. GetSpices collects
 * the matches, and OnExecute writes all of them to an optional list and the first one to a single
 * target. With no slot or no matches, nothing is written.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Fentera;
using System.Collections.Generic;

[Category("Spice")]
[Name ("Find Spice By Prefab (Slot)")]
public class FindSpiceByPrefabTask : ActionTask<MapLayoutSlot>
{
    [SerializeField, HideInInspector]
    public BBParameter<SpiceLink> m_target = new BBParameter<SpiceLink>();
    [SerializeField, HideInInspector]
    public BBParameter<List<SpiceLink>> m_targetList = new BBParameter<List<SpiceLink>>();
    [SerializeField, HideInInspector]
    public BBParameter<SpiceLink> m_spicePrefab = new BBParameter<SpiceLink>();

    protected override string info
    {
        get
        {
            return string.Format("Find {0} spice by prefab on {1}", m_spicePrefab, agentInfo);
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        // The agent is the slot to search; when it is null, the action ends with no outputs.
        MapLayoutSlot slot = agentObject;
        if (slot != null)
        {
            List<Spice> spices = GetSpices(slot);
            if (spices.Count > 0)
            {
                if (!m_targetList.isNone && !m_targetList.isNull)
                {
                    // Every match is appended; the list is never cleared here.
                    for (int i = 0; i < spices.Count; i++)
                    {
                        m_targetList.value.Add(new SpiceLink(spices[i]));
                    }
                }

                // Takes the first match, whereas the map-wide variant keeps the last one.
                if (m_target != null)
                {
                    m_target.value = new SpiceLink(spices[0]);
                }
            }
        }

        EndAction();
    }

    /// <summary>
    /// Returns an empty list when the prefab parameter is unset or resolves to null, so the caller
    /// then writes nothing.
    /// </summary>
    private List<Spice> GetSpices(MapLayoutSlot a_slot)
    {
        List<Spice> results = new List<Spice>();

        Spice spicePrefab = null;
        if (!m_spicePrefab.isNone && !m_spicePrefab.isNull)
        {
            spicePrefab = m_spicePrefab.value.Resolve();
        }

        if (spicePrefab != null)
        {
            for (int i = 0; i < a_slot.Spices.Count; i++)
            {
                Spice spice = a_slot.Spices[i];
                // Compared by Id, so every instance made from the same prefab matches.
                if (spice.Id == spicePrefab.Id)
                {
                    results.Add(spice);
                }
            }
        }

        return results;
    }
}
