/*
 * Wraps an agent given at construction so that GetAgent returns it when sequencing a SimpleEvent
 * type.
 */
using UnityEngine;

namespace Fentera
{
    public class SimpleEventSequencable<T> : EventSequencable<T> where T : SimpleEvent
    {
        private NodeCanvas.Framework.Agent m_agent;

        public SimpleEventSequencable(NodeCanvas.Framework.Agent a_agent) { m_agent = a_agent; }

        public override NodeCanvas.Framework.Agent GetAgent() { return m_agent; }
    }
}
