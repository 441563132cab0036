using NodeCanvas.Framework;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fentera
{
	/// <summary>
	/// This is an event with no context.
	/// </summary>
	public class SimpleEvent : Event<SimpleEventProcessQueue>
	{
		/// <summary>
		/// Passes this event itself, so every queue built here refers back to the instance that was
		/// raised.
		/// </summary>
		protected override SimpleEventProcessQueue CreateProcessQueue(Agent a_agent, List<IEventListener> a_listeners, Action<Agent> a_callback)
		{ 
			// Each call builds a fresh queue over the listener list it is handed.
			return new SimpleEventProcessQueue(this, a_agent, a_listeners, a_callback); 
		}
	}
}
