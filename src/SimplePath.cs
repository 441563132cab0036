/*
 * Finds a route over a grid of SimplePathNode objects as a greedy walk: from the origin it scores
 * the unvisited, rule-passing neighbours of the current node and steps to the one with the lowest
 * F score. It recurses until it reaches the target, uses up MaxDistance steps or has nowhere to
 * go. Costs and parents are written onto the nodes themselves, and the constructor traces parents
 * back from the final node to build Nodes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

[Serializable]
public class SimplePath
{
  public delegate int GetCostDelegate(SimplePathNode a_node, SearchData a_searchData, int a_depth);

  public struct PathRules
  {
    public bool AvoidSpices;
    public bool AvoidPlayer;
    public bool IgnoreWalls;
  }

  public class SearchData
  {
    /// <summary>
    /// -1 never reaches zero when decremented, so the walk has no step limit; 0 keeps the search at
    /// the origin alone.
    /// </summary>
    public int MaxDistance = -1;
    public SimplePathNode Origin;
    public SimplePathNode Target;
    public GetCostDelegate GetGCost;
    public GetCostDelegate GetHCost;
    public PathRules PathRules;
  }
  
  bool m_successful;
  List<SimplePathNode> m_openList = new List<SimplePathNode>();
  List<SimplePathNode> m_closedList = new List<SimplePathNode>();
  int m_gCost = 1;
  
  List<SimplePathNode> m_path = new List<SimplePathNode>();
  
  public SimplePath (SearchData a_searchData, SimplePathNode[] a_grid)
  {
    m_successful = true;

    AddToClosedList(a_searchData.Origin, a_searchData, a_grid, a_searchData.MaxDistance);

    if (a_searchData.Target != null && m_successful)
    {
      // Nodes runs from the target back to the origin, not from origin to target.
      m_path.Add(a_searchData.Target);
      TracePath(a_searchData.Target);
    }
    else
    {
      // Without a target, or when the target wasn't reached, the path ends at the last node
      // visited.
      m_path.Add(m_closedList[m_closedList.Count - 1]);
      TracePath(m_path[m_path.Count - 1]);
    }
  }

  public int Distance
  {
    // Counts steps, not nodes: origin, one middle node and target make 3 nodes and a distance of
    // 2.
    get { return m_path.Count - 1; }
  }

  public bool Successful
  {
    get { return m_successful; }
    set { m_successful = value; }
  }

  public List<SimplePathNode> Nodes
  {
    get { return m_path; }
  }

  void AddToClosedList(SimplePathNode a_node, SearchData a_data, SimplePathNode[] a_grid, int a_depth)
  {
    m_closedList.Add(a_node);

    // Stops expanding at the target or when the step budget reaches zero.
    if (a_node != a_data.Target && a_depth != 0)
    {
      //Adjacent
      List<SimplePathNode> adjacentNodes = GetAdjacentNodes(a_node, a_grid);

      //Check Existing
      for (int i = adjacentNodes.Count - 1; i >= 0; --i)
      {
        SimplePathNode adjacentNode = adjacentNodes[i];

        // If the wall is impassable, remove this node. Likewise if the node is null.
        if (adjacentNode == null || m_closedList.Contains(adjacentNode) || !RuleCheck(a_node, adjacentNode, a_data))
        {
          // Removing while walking backwards leaves the entries still to be checked at their own
          // indices.
          adjacentNodes.RemoveAt(i);
        }
        else if (m_openList.Contains(adjacentNode) == false) //Add to Open
        {
          // Stores the node's G and H scores, which the pick below compares through FScore.
          UpdateCost(adjacentNode, a_node, a_data, a_depth);
          m_openList.Add(adjacentNode);
        }
        else //Check to see if better path
        {
          int newGCost = GetNewGCost(adjacentNode, a_node, a_data, a_depth);
          if (newGCost < adjacentNode.GCost)
          {
            UpdateCost(adjacentNode, a_node, a_data, a_depth);
          }
        }
      }

      //Pick Best
      SimplePathNode bestNode = null;
      while (adjacentNodes.Count > 0)
      {
        // Visiting candidates in random order with <= breaks ties in F score at random.
        int index = UnityEngine.Random.Range(0, adjacentNodes.Count);
        SimplePathNode node = adjacentNodes[index];

        if ((bestNode == null) || node.FScore <= bestNode.FScore)
        {
          bestNode = node;
        }

        adjacentNodes.RemoveAt(index);
      }

      // If there is a bestNode, remove it from the openList. Set itss parent to a_node and add it to the closedlist.

      if (bestNode != null)
      {
        // Only neighbours of the current node are candidates; nodes left on the open list from
        // earlier steps are not picked again.
        m_openList.Remove(bestNode);
        bestNode.Parent = a_node;
        AddToClosedList(bestNode, a_data, a_grid, a_depth - 1);
      }
      else
      {
        // A dead end: every neighbour was null, already visited or blocked by the rules.
        m_successful = false;
      }
    }
    else if (a_data.Target != null && a_node != a_data.Target)
    {
      // Reached when the step budget runs out before the target.
      m_successful = false;
    }
  }

  bool RuleCheck (SimplePathNode a_currentNode, SimplePathNode a_adjacentNode, SearchData a_data)
  {
    MapLayoutSlot currentSlot = a_currentNode.GetComponent<MapLayoutSlot>();
    MapLayoutSlot adjacentSlot = a_adjacentNode.GetComponent<MapLayoutSlot>();
    
    // Both nodes must carry a MapLayoutSlot component, since every rule reads slot state.
    if (!a_data.PathRules.IgnoreWalls && currentSlot.WallBetween(adjacentSlot))
    {
      return false;
    }

    if (a_data.PathRules.AvoidPlayer && Map.Instance.PlayerCounter.CurrentSlot == adjacentSlot)
    {
      return false;
    }
    
    if (a_data.PathRules.AvoidSpices && adjacentSlot.Spices.Count > 0)
    {
      return false;
    }
    
    return true;
  }

  void UpdateCost (SimplePathNode a_node, SimplePathNode a_parent, SearchData a_data, int a_depth)
  {
    a_node.GCost = GetNewGCost(a_node, a_parent, a_data, a_depth);
    a_node.HScore = GetHScore(a_node, a_data, a_depth);
  }
  
  int GetHScore (SimplePathNode a_node, SearchData a_data, int a_depth)
  {
    if (a_data.GetHCost != null)
    {
      return a_data.GetHCost(a_node, a_data, a_depth);
    }
    else if (a_data.Target != null)
    {
      // Squared straight-line distance, rounded up: node (0,0) with target (3,4) scores 25.
      return Mathf.CeilToInt((a_data.Target.GridPosition - a_node.GridPosition).sqrMagnitude);
    }
    else
    {
      return 0;
    }
  }

  public static List<SimplePathNode> GetAdjacentNodes(SimplePathNode a_node, SimplePathNode[] a_grid)
  {
    List<SimplePathNode> adjacentNodes = new List<SimplePathNode>();

    adjacentNodes.Add(GetNode(a_grid, new Vector2(a_node.GridPosition.x, a_node.GridPosition.y - 1))); // Gets the node south
    adjacentNodes.Add(GetNode(a_grid, new Vector2(a_node.GridPosition.x, a_node.GridPosition.y + 1))); // Gets the node north
    adjacentNodes.Add(GetNode(a_grid, new Vector2(a_node.GridPosition.x - 1, a_node.GridPosition.y))); // Gets the node west
    adjacentNodes.Add(GetNode(a_grid, new Vector2(a_node.GridPosition.x + 1, a_node.GridPosition.y))); // Gets the node east
    
    return adjacentNodes;
  }

  static SimplePathNode GetNode(SimplePathNode[] a_grid, Vector2 a_gridPosition)
  {
    // Linear scan for each lookup; a position outside the grid gives null, which AddToClosedList
    // filters out.
    return a_grid.FirstOrDefault(n => n.GridPosition == a_gridPosition);
  }

  void TracePath(SimplePathNode a_node)
  {
    // Tracing stops only at a node whose Parent is null, so the origin needs a null Parent, as
    // Reset leaves it.
    if (a_node.Parent != null)
    {
      m_path.Add(a_node.Parent);
      TracePath(a_node.Parent);
    }
  }

  int GetNewGCost(SimplePathNode a_node, SimplePathNode a_parent, SearchData a_searchData, int a_depth)
  {
    int gCost = a_parent.GCost + m_gCost;
    if (a_searchData.GetGCost != null)
    {
      gCost += a_searchData.GetGCost (a_node, a_searchData, a_depth);
    }
    
    return gCost;
  }
}
