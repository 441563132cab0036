/*
 * Fires an event of type T through EventManager and ends the task only when the event reports
 * completion. Subclasses supply the payload through GetAgent, which is called anew on each
 * execute, and the summary text through EventAgentInfo.
 */
using System;
using Fentera;
using NodeCanvas.Framework;

public abstract class TriggerEventTask<T> : ActionTask where T : Event
{
	protected abstract Agent GetAgent();

	protected abstract string EventAgentInfo { get; }

	protected TriggerEventTask()
	{
	}

	protected override string info
	{
		get
		{
			return string.Format("Trigger <b>{0}</b> with {1}", typeof(T), this.EventAgentInfo);
		}
	}

	protected override void OnExecute()
	{
		base.OnExecute();
		this.TriggerEvent(this.GetAgent());
	}

	private void TriggerEvent(Agent a_agent)
	{
		EventManager.Trigger<T>(a_agent, new Action<Agent>(this.OnEventComplete));
	}

	private void OnEventComplete(Agent a_agent)
	{
		base.EndAction();
	}
}
