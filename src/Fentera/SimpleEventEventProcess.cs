/*
 * An EventProcess for one event and listener, adding nothing beyond construction.
 */
using NodeCanvas.Framework;
using UnityEngine;

namespace Fentera
{
	public class SimpleEventEventProcess : EventProcess
	{
		public SimpleEventEventProcess(Event a_event, IEventListener a_listener)
			: base(a_event, a_listener)
		{
		}

	}
}
