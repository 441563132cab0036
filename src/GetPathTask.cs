/*
 * Finds a path between two map slots with the map's path finder and writes it to the blackboard as
 * a list of slots. The three boolean inputs become the search's path rules: avoid spices, avoid
 * player and ignore walls. If either endpoint is null, the output list is left untouched.
 */
using System.Collections.Generic;
using UnityEngine;

using ParadoxNotion.Design;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;

[Name("Get Path")]
[Category("Map")]
public class GetPathTask : ActionTask
{
    [SerializeField, HideInInspector]
    public BBParameter<MapLayoutSlot> m_from = new BBParameter<MapLayoutSlot>();

    [SerializeField, HideInInspector]
    public BBParameter<MapLayoutSlot> m_to = new BBParameter<MapLayoutSlot>();
        
    [SerializeField, HideInInspector]
    public BBParameter<List<MapLayoutSlot>> m_path= new BBParameter<List<MapLayoutSlot>>();

    [SerializeField, HideInInspector]
    public BBParameter<bool> m_avoidSpices = new BBParameter<bool>();

    [SerializeField, HideInInspector]
    public BBParameter<bool> m_avoidPlayer = new BBParameter<bool>();

    [SerializeField, HideInInspector]
    public BBParameter<bool> m_ignoreWalls = new BBParameter<bool>();

    protected override string info
    {
        get
        {
            return string.Format("Get Path from {0} to {1}\nStore in {2}\nAvoid Spices:{3}\nAvoid Player:{4}\nIgnoreWalls:{5}", m_from, m_to, m_path, m_avoidSpices , m_avoidPlayer, m_ignoreWalls);
        }
    }

    protected override void OnExecute()
    {
        MapLayoutSlot from = m_from.value;
        MapLayoutSlot to = m_to.value;
        if(from != null && to != null)
        {
            SimplePath.PathRules rules = new SimplePath.PathRules()
            {
                AvoidSpices = m_avoidSpices.value,
                AvoidPlayer = m_avoidPlayer.value,
                IgnoreWalls = m_ignoreWalls.value
            };

            var searchData = new SimplePath.SearchData()
            {
                Origin = from.SimplePathNode,
                Target = to.SimplePathNode,
                PathRules = rules
            };

            SimplePath path = Map.Instance.PathFinder.FindPath(searchData);
            // The output list is reused in place, so it must already exist; it is cleared before
            // being refilled.
            m_path.value.Clear();
            // Nodes are read from last to first, so the finder's order is reversed in the output.
            // For example, nodes [C, B, A] become slots [A, B, C].
            for (int i = path.Nodes.Count - 1 ; i >= 0; i--)
            {
                MapLayoutSlot slot = path.Nodes[i].GetComponent<MapLayoutSlot>();
                m_path.value.Add(slot);
            }
        }
        EndAction(); 
    }

}
