/*
 * Base for trigger tasks whose event payload is a single integer. GetAgent takes an IntAgent from
 * EventManager, sets it to m_amount and wraps it, and the editor summary shows that amount.
 */
using Fentera;
using NodeCanvas.Framework;
using UnityEngine;

public abstract class TriggerEventIntTask<T> : TriggerEventTask<T> where T : Fentera.Event
{
	protected TriggerEventIntTask()
	{
	}

	protected override string EventAgentInfo
	{
		get
		{
			return this.m_amount.ToString();
		}
	}

	protected override Agent GetAgent()
	{
		IntAgent agent = EventManager.GetAgent<IntAgent>();
		agent.Set((int)this.m_amount);
		return Agent.Make(agent);
	}

	[SerializeField]
	[HideInInspector]
	public BBParameter<int> m_amount = new BBParameter<int>();
}
