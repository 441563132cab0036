/*
 * Runs an encounter one node at a time. EnterPrimeNode starts at the prime node, and nodes call
 * Continue with an out-connection index to move on; an invalid index, DisableContinue, or a
 * failing CanEnterNode check stops the graph instead. The tree also caches nested encounter
 * instances by prefab Id and instantiates non-lazy encounter nodes when it is instanced. It gives
 * each page node an increasing ID and holds a one-shot delay for the next page.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;
using ParadoxNotion.Serialization;

[Serializable]
public class EncounterTree : Graph, IStringLibraryOwner
{
    #region Events/Delegates

    public delegate bool CanEnterDelegate();

    public delegate void OnNodeEnteredDelegate<T>(T a_node) where T : ETNode;

    #endregion Events/Delegates

    #region Fields

    [SerializeField]
    private SerializationContext m_serializationContext = null;

    [SerializeField]
    private int m_lastPageNodeId = -1;

    private Node m_currentNode;

    /// <summary>
    /// One-shot value: ConsumeNextPageDelay returns it and resets it to zero.
    /// </summary>
    private float m_nextPageDelay;

    private bool m_disableContinue = false;

    /// <summary>
    /// Static, so one check gates node entry for every encounter tree; when it is null, entry is
    /// always allowed.
    /// </summary>
    static public CanEnterDelegate CanEnterNode;

    /// <summary>
    /// Keyed by prefab Id, so each prefab has at most one nested instance per tree.
    /// </summary>
    private Dictionary<string, Encounter> m_nestedEncounterInstances = new Dictionary<string, Encounter>();
    private AnnouncementsCollection m_announcements = new AnnouncementsCollection();

    #endregion Fields

    #region Properties

    override public System.Type baseNodeType { get { return typeof(ETNode); } }

    override public bool requiresAgent { get { return false; } }

    override public bool requiresPrimeNode { get { return true; } }

    override public bool autoSort { get { return true; } }

    public SerializationContext SerializationContext { get { return m_serializationContext; } }

    public int LastPageNodeId { get { return m_lastPageNodeId; } set { m_lastPageNodeId = value; } }

    public Node CurrentNode { get { return m_currentNode; } }

    public bool DisableContinue { get { return m_disableContinue; } set { m_disableContinue = value; } }

    public AnnouncementsCollection Announcements { get { return m_announcements; } }

    public StringLibrary StringLibrary
    {
        get
        {
            // Null when the agent's component is not an Encounter.
            Encounter encounter = this.agent.Component as Encounter;

            if (encounter != null)
            {
                return encounter.StringLibrary;
            }

            return null;
        }
    }

    #endregion Properties

    #region Methods

    protected override void PreGraphSerialize ()
    {
        base.PreGraphSerialize();
        JSONSerializer.SetContext(ref m_serializationContext);
    }

    protected override void PostGraphSerialize() { base.PostGraphSerialize(); }

    public override void OnInstanced(Transform a_transform)
    {
        base.OnInstanced(a_transform);

        for (int i = 0; i < allNodes.Count; i++)
        {
            EncounterNode node = allNodes[i] as EncounterNode;
            if (node != null)
            {
                // Nodes with LazyInstantiate set are skipped here.
                if (node.LazyInstantiate == false)
                {
                    node.InstantiateEncounter(this, a_transform);
                }
            }
        }
    }

    public Encounter GetNestedEncounterInstance(Encounter a_encounterPrefab, Transform a_parent)
    {
        Encounter instance = null;

        // A repeat request for the same prefab Id returns the cached instance, even when a
        // different parent is passed.
        if (m_nestedEncounterInstances.TryGetValue(a_encounterPrefab.Id, out instance) == false)
        {
            instance = ObjectUtils.Instantiate(a_encounterPrefab, a_parent, true);
            m_nestedEncounterInstances.Add(a_encounterPrefab.Id, instance);
        }
        
        return instance;
    }

    public void RemoveNestedEncounterInstance(Encounter a_encounterInstance)
    {
        if (a_encounterInstance != null)
        {
            // Removes only the cache entry under the instance's Id; the instance object itself is
            // not touched.
            m_nestedEncounterInstances.Remove(a_encounterInstance.Id);
        }
    }

    public override void UpdateNodeIDs(bool alsoReorderList)
    {
        base.UpdateNodeIDs(alsoReorderList);

        // Runs after the base pass, so every refresh of node IDs also gives page IDs to new page
        // nodes.
        this.UpdatePageNodeIds();
    }

    void Awake()
    {
        var nodes = this.GetAllNodesOfType<ETNode>();

        foreach (var node in nodes)
        {
            // Each ETNode's OnInit runs here through Init.
            node.Init();
        }
    }

    public void EnterPrimeNode() { this.EnterNode(this.primeNode); }

    public void Continue(int a_index = 0)
    {
        // Indices outside 0 to count-1 stop the graph. With two connections, 0 and 1 continue,
        // while 2 or -1 stops; this is how a ConditionNode with no passing condition ends the
        // encounter.
        if (DisableContinue || a_index < 0 || a_index > m_currentNode.outConnections.Count - 1)
        {
            this.Stop();
        }
        else
        {
            this.EnterNode(m_currentNode.outConnections[a_index].targetNode);
        }
    }

    private void EnterNode(Node a_node)
    {
        if (CanEnterNode == null || CanEnterNode())
        {
            // The current node is set before Execute, so a node that calls Continue during its own
            // execution moves on from itself.
            m_currentNode = a_node;
            m_currentNode.Execute(this.agent, blackboard, nestedBlackboards);
        }
        else
        {
            this.Stop();
        }
    }

    private void UpdatePageNodeIds()
    {
        var nodes = this.GetAllNodesOfType<PageNode>();

        foreach (var node in nodes)
        {
            // Only nodes without an ID get one, and existing IDs are kept. With a last ID of 4,
            // two new page nodes get 5 and 6.
            if (node.PageNodeId < 0)
            {
                ++m_lastPageNodeId;
                node.PageNodeId = m_lastPageNodeId;
            }
        }
    }

    public void SetNextPageDelay(float a_delay)
    {
        m_nextPageDelay = a_delay;
    }

    public float ConsumeNextPageDelay()
    {
        float delay = m_nextPageDelay;
        m_nextPageDelay = 0.0f;
        return delay;
    }

    #endregion Methods
}
