/*
 * Starts repositioning every card in several containers at once and tracks that work until it is
 * finished. The constructor picks one delay per container and asks the container to reposition
 * each of its cards with that delay and the shared duration and transition. It collects the
 * returned motion targets in one RepositionCardsProcess per container. Update is then polled: it
 * completes and drops each child whose own Update reports done, and it returns true once none
 * remain. Complete runs the callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BatchRepositionCardsProcess
{
	public class Data
	{
		public List<CardContainer>			Containers			= null;
		public float						Duration			= 0.0f;
		public float						MinDelay			= 0.0f;
		public float						MaxDelay			= 0.0f;
		public Func<CardContainer, string>	GetFlightPath		= null;
		public Action<CardContainer>		OnReposition		= null;
		public Func<CardContainer, string>	GetContainerEffect	= null;
		public ITransition					Transition			= null;
		public Action						Callback			= null;
	}

	private List<RepositionCardsProcess> m_childProcesses = null;
	private Action m_callback = null;

	public BatchRepositionCardsProcess(Data a_data)
	{
		m_callback = a_data.Callback;

		m_childProcesses = new List<RepositionCardsProcess>();

		for (int i = 0; i < a_data.Containers.Count; ++i)
		{
			float delay = 0.0f;
			// The delay stays zero unless MaxDelay is positive. For example, Min 0.1 and Max 0.5
			// give one value in that range, shared by every card of this container.
			if (a_data.MaxDelay > 0.0f)
			{
				delay = UnityEngine.Random.Range(a_data.MinDelay, a_data.MaxDelay);
			}

			CardContainer container = a_data.Containers[i];

			RepositionCardsProcess.Data repositionData = new RepositionCardsProcess.Data
			{
				Container			= container,
				Delay				= delay,
				OnReposition		= a_data.OnReposition,
				GetContainerEffect	= a_data.GetContainerEffect
			};
			RepositionCardsProcess childProcess = new RepositionCardsProcess(repositionData);

			for (int c = 0; c < repositionData.Container.Cards.Count; ++c)
			{
				Card card = repositionData.Container.Cards[c];

				// The flight path name is fetched per card but depends only on the container.
				// Without GetFlightPath, an empty name is passed to CardManager.
				string flightPath = string.Empty;
				if (a_data.GetFlightPath != null)
				{
					flightPath = a_data.GetFlightPath(container);
				}

				CardContainer.RepositionData cardRepositionData = new CardContainer.RepositionData
				{
					Card = card,
					Index = c,
					Duration = a_data.Duration,
					Delay = delay,
					FlightPath = CardManager.Instance.GetCardFlightPath(flightPath),
					Transition = a_data.Transition
				};

				MotionTarget target = repositionData.Container.RepositionCard(cardRepositionData);
				// Cards for which RepositionCard returns no target are not tracked, so a child may
				// end up with no targets at all.
				if (target != null)
				{
					childProcess.Targets.Add(target);
				}
			}

			m_childProcesses.Add(childProcess);
		}
	}

	/// <summary>
	/// Walks backwards so that RemoveAt does not skip the next child. With no containers, the first
	/// call returns true.
	/// </summary>
	public bool Update()
	{
		// Update child processes.
		for (int i = m_childProcesses.Count - 1; i >= 0; --i)
		{
			RepositionCardsProcess child = m_childProcesses[i];
			if (child.Update())
			{
				child.Complete();
				m_childProcesses.RemoveAt(i);
			}
		}

		// Complete if Update no longer needed.
		return (m_childProcesses.Count == 0);
	}

	/// <summary>
	/// Runs the callback without checking whether any children remain.
	/// </summary>
	public void Complete()
	{
		if (m_callback != null)
		{
			m_callback();
		}
	}
}
