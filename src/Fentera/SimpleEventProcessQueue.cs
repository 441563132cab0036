/*
 * Supplies the base EventProcessQueue with SimpleEventEventProcess entries, each built from just
 * the event and one listener.
 */
using NodeCanvas.Framework;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fentera
{
	public class SimpleEventProcessQueue : EventProcessQueue<SimpleEventEventProcess>
	{
		public SimpleEventProcessQueue(Event a_event, Agent a_agent, List<IEventListener> a_listeners, Action<Agent> a_callback)
		{
			// Setup runs through the base Init, not a base constructor call.
			Init(a_event, a_agent, a_listeners, a_callback);
		}

		protected override SimpleEventEventProcess CreateProcess(Event a_event, IEventListener a_listener, List<IEventListener> a_sourceList)
		{
			// The source list is unused, so each process holds only event and listener.
			return new SimpleEventEventProcess(a_event, a_listener);
		}
	}
}
