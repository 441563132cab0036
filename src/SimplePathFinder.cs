/*
 * Gathers SimplePathNode components under a transform and builds paths over them. FindNodes must
 * run before FindPath, and each search resets every node first so state from the previous search
 * is cleared.
 */
using System.Collections.Generic;
using UnityEngine;
public class SimplePathFinder : MonoBehaviour
{
    private SimplePathNode[] m_nodes;

    public SimplePathNode[] Nodes
    {
        get
        {
            return m_nodes;
        }
    }

    public void FindNodes(Transform a_transform)
    {
        List<SimplePathNode> w_nodes = new List<SimplePathNode>();
        FindNodes(a_transform, w_nodes);
        m_nodes = w_nodes.ToArray();
    }

    /// <summary>
    /// Searches depth-first but stops at any transform that has a node, so nodes nested under
    /// another node are not collected.
    /// </summary>
    private void FindNodes(Transform a_transform, List<SimplePathNode> a_nodes)
    {
        SimplePathNode w_simplePathNode = a_transform.GetComponent<SimplePathNode>();
        if (w_simplePathNode != null)
        {
            a_nodes.Add(w_simplePathNode);
            return;
        }
        foreach (Transform w_transform in a_transform)
        {
            FindNodes(w_transform, a_nodes);
        }
    }

    public SimplePath FindPath(SimplePath.SearchData a_searchData)
    {
        SimplePathNode[] m_nodes = this.m_nodes;
        foreach (SimplePathNode w_node in m_nodes)
        {
            w_node.Reset();
        }
        return new SimplePath(a_searchData, m_nodes);
    }
}
