// Stand-in for NodeCanvas.Framework's graphs (the game's fork of NodeCanvas): Graph (nodes joined by
// connections, started and stopped by its owner with the owner as agent and the owner's blackboard), Node
// (executes on an agent and blackboards and keeps its status), Connection, and GraphOwner / GraphOwner<T> (the
// component that starts its graph and reports when it ends).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Framework
{
    [Serializable]
    public abstract class Graph : ScriptableObject, ITaskSystem
    {
        [SerializeField]
        private List<Node> m_nodes = new List<Node>();

        [SerializeField]
        private Node m_primeNode;

        [NonSerialized] private Agent m_agent;
        [NonSerialized] private IBlackboard m_blackboard;
        [NonSerialized] private List<IBlackboard> m_nestedBlackboards;
        [NonSerialized] private bool m_isRunning;
        [NonSerialized] private Action<bool> m_onFinish;

        public abstract Type baseNodeType { get; }
        public abstract bool requiresAgent { get; }
        public abstract bool requiresPrimeNode { get; }
        public abstract bool autoSort { get; }

        public Agent agent { get { return m_agent; } }
        public IBlackboard blackboard { get { return m_blackboard; } set { m_blackboard = value; } }
        public List<IBlackboard> nestedBlackboards { get { return m_nestedBlackboards; } }
        public UnityEngine.Object baseObject { get { return this; } }

        public List<Node> allNodes { get { return m_nodes; } }

        public Node primeNode
        {
            get { return m_primeNode; }
            set { if (value == null || value.allowAsPrime) m_primeNode = value; }
        }

        // Every task of every node that holds tasks.
        public IEnumerable<Task> Tasks
        {
            get
            {
                foreach (Node node in m_nodes)
                {
                    foreach (FieldInfo taskField in TaskFields(node.GetType()))
                    {
                        var task = taskField.GetValue(node) as Task;
                        if (task == null) continue;
                        yield return task;
                        foreach (Task child in Task.GetTasks(task)) yield return child;
                    }
                }
            }
        }

        private static IEnumerable<FieldInfo> TaskFields(Type a_type)
        {
            for (Type t = a_type; t != null && t != typeof(Node); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Task).IsAssignableFrom(field.FieldType)) yield return field;
                }
            }
        }

        public List<T> GetAllNodesOfType<T>() where T : Node
        {
            return m_nodes.OfType<T>().ToList();
        }

        // Numbers the nodes from 1, the prime node first when alsoReorderList puts it at the head of the list.
        public virtual void UpdateNodeIDs(bool alsoReorderList)
        {
            if (alsoReorderList && m_primeNode != null && m_nodes.Remove(m_primeNode))
            {
                m_nodes.Insert(0, m_primeNode);
            }
            for (int i = 0; i < m_nodes.Count; i++) m_nodes[i].ID = i + 1;
        }

        public virtual void OnInstanced(Transform a_transform) { }

        protected virtual void PreGraphSerialize() { }

        protected virtual void PostGraphSerialize() { }

        /// <summary>
        /// Starting here only stores the agent, the blackboards and the finish callback and binds
        /// every task to this graph. No node is ever executed or updated, unlike NodeCanvas, where
        /// a started graph is then updated each frame.
        /// </summary>
        public void StartGraph(Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards, Action<bool> a_onFinish)
        {
            if (m_isRunning) Stop(false);
            m_agent = a_agent;
            m_blackboard = a_blackboard;
            m_nestedBlackboards = a_nestedBlackboards;
            m_onFinish = a_onFinish;
            m_isRunning = true;
            foreach (Task task in Tasks) task.SetOwnerSystem(this);
        }

        public void Stop(bool a_success = true)
        {
            if (!m_isRunning) return;
            m_isRunning = false;
            foreach (Node node in m_nodes) node.Reset();
            Action<bool> onFinish = m_onFinish;
            m_onFinish = null;
            if (onFinish != null) onFinish(a_success);
        }
    }

    [Serializable]
    public abstract class Node
    {
        public string _name;
        public string _tag;
        public string _comment;
        public bool _isBreakpoint;
        public bool _collapsed;
        public Vector2 _position;
        public bool isChecked;

        // While above zero, the node's checked mark is not to be heeded.
        [NonSerialized] protected int ignoreChecked;

        [NonSerialized] private Graph m_graph;
        [NonSerialized] private int m_id;
        [NonSerialized] private Status m_status = Status.Resting;
        [NonSerialized] private List<Connection> m_outConnections = new List<Connection>();

        public virtual int maxInConnections { get { return -1; } }
        public virtual int maxOutConnections { get { return -1; } }
        public virtual bool allowAsPrime { get { return true; } }
        public virtual bool showCommentsBottom { get { return false; } }
        public virtual Type outConnectionType { get { return typeof(Connection); } }

        public Graph graph { get { return m_graph; } set { m_graph = value; } }
        public int ID { get { return m_id; } set { m_id = value; } }
        public string tag { get { return _tag; } set { _tag = value; } }
        public List<Connection> outConnections { get { return m_outConnections; } }

        public string name
        {
            get
            {
                if (!string.IsNullOrEmpty(_name)) return _name;
                var attribute = GetType().GetCustomAttribute<NameAttribute>(true);
                return attribute != null ? attribute.name : GetType().Name;
            }
            set { _name = value; }
        }

        public Status status { get { return m_status; } set { m_status = value; } }

        public Status Execute(Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards)
        {
            m_status = OnExecute(a_agent, a_blackboard, a_nestedBlackboards);
            return m_status;
        }

        public void Reset()
        {
            if (m_status == Status.Resting) return;
            m_status = Status.Resting;
            OnReset();
        }

        protected virtual Status OnExecute(Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards)
        {
            return m_status;
        }

        protected virtual void OnReset() { }

        public virtual void OnGraphPaused() { }

        public virtual void OnChildConnected(int a_index) { }

        public virtual void OnChildDisconnected(int a_index) { }

        public virtual void OnDuplicate(Node a_sourceNode, bool[] a_outInfo) { }

        public virtual void OnDestroy() { }

        public override string ToString() { return name; }
    }

    [Serializable]
    public class Connection
    {
        public Node _sourceNode;
        public Node _targetNode;
        public bool _isActive = true;
        public bool _infoExpanded;

        public Node targetNode { get { return _targetNode; } }
    }

    // The component that owns a graph, runs it with itself as agent and its Blackboard, and stops it.
    public abstract class GraphOwner : MonoBehaviour
    {
        public abstract Graph graph { get; set; }

        [NonSerialized]
        private IBlackboard m_blackboard;

        public virtual string DefaultPrefabDirectory { get { return null; } }

        // The blackboard it was given, else the one on its game object.
        public IBlackboard blackboard
        {
            get { return m_blackboard ?? GetComponent<IBlackboard>(); }
            set { m_blackboard = value; }
        }

        public void StartBehaviour(Action a_callback = null)
        {
            Graph current = graph;
            if (current == null) return;
            // The graph set on the owner is started as it is, not as a copy, and OnInstanced is
            // called on it once per owner. In NodeCanvas, by contrast, each owner runs its own
            // instance of a graph asset.
            if (!m_instanced)
            {
                m_instanced = true;
                current.OnInstanced(transform);
            }
            current.StartGraph(Agent.Make(this), blackboard, null, s => { if (a_callback != null) a_callback(); });
        }

        public void StopBehaviour()
        {
            if (graph != null) graph.Stop();
        }

        // Sends a named event with a value to the graph's tasks; no stand-in task listens for events, so none is moved.
        public void SendEvent<T>(string a_eventName, T a_value)
        {
        }

        [NonSerialized]
        private bool m_instanced;
    }

    public abstract class GraphOwner<T> : GraphOwner where T : Graph
    {
        [SerializeField]
        private T m_graph;

        public override Graph graph { get { return m_graph; } set { m_graph = (T)value; } }

        public T behaviour { get { return m_graph; } }
    }
}
