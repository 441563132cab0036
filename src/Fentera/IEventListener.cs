using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fentera
{
    // Anything that subscribes to events: it names the events it is bound to, says whether it would trigger for
    // an agent, and is triggered (the callback says whether it went through).
    public interface IEventListener
    {
        GameObject GameObject { get; }

        List<EventListener.EventBinding> EventBindings { get; }

        bool IsSilent(NodeCanvas.Framework.Agent a_agent);

        /// <summary>
        /// Subscribe-time triggers pass Agent.Null.
        /// </summary>
        bool CanTrigger(NodeCanvas.Framework.Agent a_agent);

        /// <summary>
        /// The context is the Event or EventManager that fires this. The callback may be null, as
        /// EventManager passes.
        /// </summary>
        void Trigger(NodeCanvas.Framework.Agent a_agent, IEventTriggerContext a_context, Action<bool> a_callback);
    }
}
