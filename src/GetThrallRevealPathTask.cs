/*
 * Plans a path of limited length from the agent slot that favours unrevealed encounters. The path
 * finder gets custom costs: GetNodeGCost heavily penalises slots showing a revealed encounter.
 * GetNodeHCost lowers a node's estimate for each unrevealed encounter on it or next to it,
 * recursing through neighbours to the given depth. The path goes to the target path agent, and the
 * number of unrevealed encounters along it goes to an optional counter.
 */
using UnityEngine;

using ParadoxNotion.Design;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;

[Name("Get Thrall Reveal Path")]
[Category("Companions")]
public class GetThrallRevealPathTask : ActionTask<MapLayoutSlot>
{
    [SerializeField, HideInInspector]
    public BBParameter<SimplePathAgent> m_pathTarget = new BBParameter<SimplePathAgent>();

    [SerializeField, HideInInspector]
    public BBParameter<int> m_numSteps = new BBParameter<int>();

    /// <summary>
    /// Optional output for how many unrevealed encounters lie on the found path.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<int> m_numPredictedReveals = new BBParameter<int>();

    protected override string info
    {
        get
        {
            return string.Format("Get Thrall Reveal Path and store in {0}", m_pathTarget);
        }
    }

    protected override void OnExecute()
    {
        // The path target must hold an agent. When the agent slot is null, Set receives a null
        // path.
        m_pathTarget.value.Set(GetPath(agentObject));
        EndAction();
    }

   private SimplePath GetPath(MapLayoutSlot a_slot)
    {
        SimplePath simplePath = null;
        int revealCount = 0;

        if(a_slot != null)
        {
            // No Target is set: the search is bounded by MaxDistance steps and steered only by the
            // two cost callbacks.
            var searchData = new SimplePath.SearchData()
            {
                Origin = a_slot.SimplePathNode,
                MaxDistance = m_numSteps.value,
                GetGCost = GetNodeGCost,
                GetHCost = GetNodeHCost,
            };

            simplePath = Map.Instance.PathFinder.FindPath(searchData);

            // Slots whose top card is not an encounter add nothing to the count.
            foreach(SimplePathNode node in simplePath.Nodes)
            {
                MapLayoutSlot slot = node.GetComponent<MapLayoutSlot>();
                EncounterCard encounter = slot.TopCard as EncounterCard;
                if(encounter != null)
                {
                    if(encounter.Revealed == false)
                    {
                        revealCount++;
                    }
                } 
            }
        }

        // Written only when the counter is bound and holds a value; with a null agent slot it
        // becomes 0.
        if (!m_numPredictedReveals.isNone && !m_numPredictedReveals.isNull)
		{
			m_numPredictedReveals.value = revealCount;
		}

        return simplePath;
    }

    /// <summary>
    /// Step cost is 1000 for a slot showing a revealed encounter and 0 otherwise, so the search
    /// goes around revealed encounters where it can.
    /// </summary>
    private int GetNodeGCost(SimplePathNode a_node, SimplePath.SearchData a_searchData, int a_depth)
    {
        MapLayoutSlot slot = a_node.GetComponent<MapLayoutSlot>();
        if(slot != null)
        {
            EncounterCard encounter = slot.TopCard as EncounterCard;
            if (encounter != null && encounter.Revealed)
            {
                return 1000; // Arbitrary big value
            }
        }

        return 0;
    }

    /// <summary>
    /// Starts from a fixed maximum and subtracts 10 for each unrevealed encounter on the node and
    /// its adjacent nodes. While depth is above 1, it adds each child's own estimate one level
    /// shallower. Example at depth 1: maximum 30, the node and two neighbours unrevealed, so 30 -
    /// 10 - 20 = 0.
    /// </summary>
    private int GetNodeHCost(SimplePathNode a_node, SimplePath.SearchData a_searchData, int a_depth)
    {
        int revealOffset = 10;

        int hCost = GetMaxNodeHCost(a_depth, revealOffset);
        hCost -= GetNodeHCost(a_node, revealOffset);

        // Neighbours are taken from the path finder's full node set. Null entries score 0 and are
        // not recursed into.
        var adjacentNodes = SimplePath.GetAdjacentNodes(a_node, Map.Instance.PathFinder.Nodes);
        for (int i = 0; i < adjacentNodes.Count; i++)
        {
            SimplePathNode child = adjacentNodes[i];
            hCost -= GetNodeHCost(child, revealOffset);
            if (child != null && a_depth > 1)
            {
                hCost += GetNodeHCost(child, a_searchData, a_depth - 1);
            }
        }

        return hCost;
    }

    /// <summary>
    /// Upper bound the subtractions start from. Depth 1 gives 3 × 10 = 30. Depth 2 runs 2 × 3
    /// rounds, each adding 10 plus the depth-1 value of 30, which gives 240.
    /// </summary>
    private int GetMaxNodeHCost(int a_depth, int a_offset)
    {
        int cost = 0;
        for (int i = 0; i < a_depth; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                cost += a_offset;
                if (a_depth > 1)
                {
                    cost += GetMaxNodeHCost(a_depth - 1, a_offset);
                }
            }
        }

        return cost;
    }

    /// <summary>
    /// Returns the offset when the node's slot has an unrevealed encounter on top, otherwise 0.
    /// This includes a null node and a node without a slot.
    /// </summary>
    private int GetNodeHCost(SimplePathNode a_node, int a_offset)
    {
        int cost = 0;
        if (a_node != null)
        {
            MapLayoutSlot slot = a_node.GetComponent<MapLayoutSlot>();
            if (slot != null)
            {
                EncounterCard encounter = slot.TopCard as EncounterCard;
                if (encounter != null && encounter.Revealed == false)
                {
                    cost = a_offset;
                }
            }
        }

        return cost;
    }
}
