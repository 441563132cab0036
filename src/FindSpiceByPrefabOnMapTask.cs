/*
 * Searches every slot on the map for spices whose Id matches the prefab's Id. Each match is added
 * to an optional list, and an optional single target is pointed at it. The action ends without
 * writing anything when there is no map or layout.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Fentera;
using System.Collections.Generic;

[Category("Spice")]
[Name ("Find Spice By Prefab (Map)")]
public class FindSpiceByPrefabOnMapTask : ActionTask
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
            return string.Format("Find {0} spice by prefab on Map", m_spicePrefab);
        }
    }

    protected override void OnExecute()
    {
        Map map = Map.Instance;
        if (map != null && map.MapLayout != null)
        {
            // Resolved once, before the loops; matches are found by Id, not by reference.
            Spice spicePrefab = m_spicePrefab.value.Resolve();

            for (int i = 0; i < map.MapLayout.Slots.Count; i++)
            {
                MapLayoutSlot slot = map.MapLayout.Slots[i];
                for (int j = 0; j < slot.Spices.Count; j++)
                {
                    Spice spice = slot.Spices[j];

                    if (spice.Id == spicePrefab.Id)
                    {
                        // The list is appended to, not cleared, and is only used when it is bound
                        // and holds a value.
                        if (!m_targetList.isNone && !m_targetList.isNull)
                        {
                            m_targetList.value.Add(new SpiceLink(spice));
                        }

                        // Overwritten on every match, so the target ends up holding the last match
                        // in slot order and then spice order.
                        if (!m_target.isNone && !m_target.isNull)
                        {
                            m_target.value = new SpiceLink(spice);
                        }
                    }
                }
            }
        }
        
        EndAction();
    }
}
