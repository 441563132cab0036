// Stand-in for NodeCanvas.Framework's Agent (the game's fork of NodeCanvas): what a task or node runs on. It
// wraps any object (a component, a link that resolves to one, a plain data object) and answers for it.
using UnityEngine;

namespace NodeCanvas.Framework
{
    // A link or reference that stands for a component.
    public interface IAgentComponent
    {
        Component Component { get; }
    }

    public struct Agent
    {
        private readonly object m_object;

        private Agent(object a_object) { m_object = a_object; }

        public static Agent Null { get { return default(Agent); } }

        public static Agent Make(object a_object)
        {
            return a_object is Agent ? (Agent)a_object : new Agent(a_object);
        }

        public object Object { get { return m_object; } }

        public bool IsNull
        {
            get
            {
                var unityObject = m_object as Object;
                return m_object == null || (unityObject is object && unityObject == null);
            }
        }

        public Component Component
        {
            get
            {
                var component = m_object as Component;
                if (component is object) return component;
                var agentComponent = m_object as IAgentComponent;
                return agentComponent != null ? agentComponent.Component : null;
            }
        }

        public GameObject gameObject
        {
            get
            {
                var gameObject = m_object as GameObject;
                if (gameObject is object) return gameObject;
                var component = Component;
                return component != null ? component.gameObject : null;
            }
        }

        public T GetComponent<T>()
        {
            if (m_object is T) return (T)m_object;
            var component = Component;
            if (component is T) return (T)(object)component;
            var owner = gameObject;
            return owner != null ? owner.GetComponent<T>() : default(T);
        }

        public override string ToString() { return IsNull ? "null" : m_object.ToString(); }
    }
}
