/*
 * Sequences card events for a fixed NodeCanvas agent, which is given at construction and returned
 * by GetAgent.
 */
namespace Fentera
{
    public class CardEventSequencable<T> : EventSequencable<T> where T : CardEvent
    {
        private NodeCanvas.Framework.Agent m_agent;

        public CardEventSequencable(NodeCanvas.Framework.Agent a_agent) { m_agent = a_agent; }

        public override NodeCanvas.Framework.Agent GetAgent() { return m_agent; }
    }
}
