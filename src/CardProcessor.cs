/*
 * Runs card processes one at a time from a first-in, first-out queue. AddProcess wraps the
 * caller's callback so that finishing a process also clears the current slot. Update, which the
 * owner calls each tick, starts the next queued process only while no process is running. The
 * static helpers find the ICardProcessorOwner of an object, following a task system through its
 * agent's component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardProcessor
{
	public class Process : CardProcessor
	{
		private Card m_card;

		private Action<Card, Action<Card>> m_action;

		private Action<Card> m_callback;

		private bool m_complete;

		public Card Card
		{
			get
			{
				return m_card;
			}
		}

		public bool Complete
		{
			get
			{
				return m_complete;
			}
		}

		public Process(Card a_card, Action<Card, Action<Card>> a_action, Action<Card> a_callback)
		{
			m_card = a_card;
			m_action = a_action;
			m_callback = a_callback;
		}

		/// <summary>
		/// Marks the card as seen, then hands it to the action along with OnCardHandled as the
		/// continuation. The action has to invoke that continuation, or Complete stays false and
		/// the queue stalls. A null card completes at once.
		/// </summary>
		public void Execute()
		{
			if (m_card != null)
			{
				Debug.Log("Processing " + m_card.gameObject.name);
				Player.Instance.SeeCard(m_card);
				m_action(m_card, OnCardHandled);
			}
			else
			{
				OnCardHandled(null);
			}
		}

		/// <summary>
		/// The card passed back replaces m_card, so the action can report a different card, or
		/// null, as the result.
		/// </summary>
		private void OnCardHandled(Card a_card)
		{
			m_card = a_card;
			m_complete = true;
			if (m_callback != null)
			{
				m_callback(m_card);
			}
		}
	}

	private Process m_currentProcess;

	private Queue<Process> m_processQueue = new Queue<Process>();

	/// <summary>
	/// Recurses for a task system: the agent's component is tested in turn, so an owner is found
	/// only if that component implements ICardProcessorOwner.
	/// </summary>
	public static ICardProcessorOwner GetOwner<T>(T a_obj)
	{
		ICardProcessorOwner cardProcessorOwner = a_obj as ICardProcessorOwner;
		if (cardProcessorOwner != null)
		{
			return cardProcessorOwner;
		}
		NodeCanvas.Framework.ITaskSystem taskSystem = a_obj as NodeCanvas.Framework.ITaskSystem;
		if (taskSystem != null)
		{
			return GetOwner(taskSystem.agent.Component);
		}
		return null;
	}

	public static Card GetOwnerCard(NodeCanvas.Framework.ITaskSystem a_ownerSystem)
	{
		ICardTaskSystem cardTaskSystem = GetOwner(a_ownerSystem) as ICardTaskSystem;
		if (cardTaskSystem != null)
		{
			return cardTaskSystem.Card;
		}
		return null;
	}

	/// <summary>
	/// Each call either starts one queued process or updates the running one, never both. Since
	/// Process derives from CardProcessor, the update call runs that process's own queue.
	/// </summary>
	public void Update()
	{
		if (m_currentProcess == null && m_processQueue.Count > 0)
		{
			m_currentProcess = m_processQueue.Dequeue();
			m_currentProcess.Execute();
		}
		else if (m_currentProcess != null)
		{
			m_currentProcess.Update();
		}
	}

	public Process AddProcess(Card a_card, Action<Card, Action<Card>> a_action, Action<Card> a_callback)
	{
		Process process = new Process(a_card, a_action, delegate(Card c)
		{
			OnProcessComplete(c, a_callback);
		});
		m_processQueue.Enqueue(process);
		return process;
	}

	/// <summary>
	/// The caller's callback runs before the slot is cleared, so a process queued inside that
	/// callback waits for the next Update.
	/// </summary>
	private void OnProcessComplete(Card a_card, Action<Card> a_callback)
	{
		if (a_callback != null)
		{
			a_callback(a_card);
		}
		m_currentProcess = null;
	}
}
