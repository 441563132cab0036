/*
 * Runs ISequencable items one after another. Begin queues them all and starts the first. Each item
 * is handed Next as its completion callback, and Next skips items whose IsValid returns false.
 * When nothing is left, End invokes the stored callback. The chain advances only when the current
 * item calls that callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sequence
{
	private ISequencable m_current;
	private Action m_callback;

	private Queue<ISequencable> m_queue = new Queue<ISequencable>();

	//------------------------------------------------------------------------
	public static Sequence Begin(IEnumerable<ISequencable> a_sequencables, Action a_callback)
	{
		Sequence sequence = new Sequence();

		// Add all items
		foreach (var sequnceable in a_sequencables)
			sequence.Add(sequnceable);

		// The callback is stored before Next runs, so an empty or all-invalid input can end at
		// once and still reach it.
		sequence.m_callback = a_callback;
		sequence.Next();

		return sequence;
	}
	//------------------------------------------------------------------------
	private void Add(ISequencable a_sequencable)
	{
		m_queue.Enqueue(a_sequencable);
	}
	//------------------------------------------------------------------------
	private void Next()
	{
		m_current = null;

		// Check if we have anything left to process
		if (m_queue.Count == 0)
		{
			End();
			return;
		}

		// Find item
		while (m_current == null && m_queue.Count > 0)
		{
			ISequencable sequencable = m_queue.Dequeue();
			if (sequencable.IsValid() == false)
				continue;

			m_current = sequencable;
		}

		// Start item
		if (m_current != null)
			m_current.Begin(Next);
		else
			End();
	}
	//------------------------------------------------------------------------
	private void End()
	{
		if (m_callback != null)
			m_callback();
	}
}
