/*
 * Keeps the registry of actors and ticks them every frame under a budget. Up to m_maxActorUpdates
 * non-player actors get a full Process with tree evaluation; the rest get a light Process. The
 * starting point rotates, so each actor gets full updates in turn. The player actor is kept apart
 * and gets a full update every frame, and each actor's Targetable maps back to its actor. The
 * singleton is set in Awake and cleared in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActorManager : MonoBehaviour
{
	private static ActorManager m_instance;

	[SerializeField] private int m_maxActorUpdates = 6;
	/// <summary>
	/// Snapshot rebuilt at the start of Update when dirty, so Add and Remove calls during
	/// processing do not alter the array being iterated; they take effect from the next frame.
	/// </summary>
	private Actor[] m_actorsCopy;
	private List<Actor> m_actors = new List<Actor>();
	private bool m_actorsDirty;

	private Actor m_playerActor;

	private Dictionary<Targetable, Actor> m_actorsByTargetable = new Dictionary<Targetable, Actor>(new ObjectUtils.ObjectRefComparer<Targetable>());

	private int m_actorUpdateIndex;

	public static ActorManager Instance
	{
		get { return m_instance; }
	}

	public List<Actor> Actors
	{
		get { return m_actors; }
	}

	public Dictionary<Targetable, Actor> TargetsByTargetable
	{
		get { return m_actorsByTargetable; }
	}

	private void Awake()
	{
		m_instance = this;
	}

	private void OnDestroy()
	{
		m_instance = null;
	}

	private void Start()
	{
		// Picks up actors that were enabled before Instance was set. Duplicates are skipped.
		Actor[] actors = FindObjectsOfType(typeof(Actor)) as Actor[];
		for (int i = 0; i < actors.Length; i++)
		{
			if (!m_actors.Contains(actors[i]))
				Add(actors[i]);
		}
		m_actorsDirty = true;
	}

	private void Update()
	{
		if (m_actorsDirty)
		{
			m_actorsCopy = m_actors.ToArray();
			m_actorsDirty = false;
		}

		if (m_actorUpdateIndex >= m_actorsCopy.Length)
			m_actorUpdateIndex = 0;

		// Example with 10 actors, a budget of 6 and a start index of 0: actors 0 to 5 get full
		// updates and 6 to 9 light ones, and the next frame starts at 6. With 4 actors, the full
		// loop wraps back to the start index and the light loop does nothing.
		int index = m_actorUpdateIndex;
		for (int i = Mathf.Min(m_actorsCopy.Length, m_maxActorUpdates); i > 0; --i)
		{
			Actor actor = m_actorsCopy[index];
				actor.Process(true);
				actor.ProcessStimuli();

			++index;
			if (index >= m_actorsCopy.Length)
				index = 0;
		}

		int index2 = index;
		while (index2 != m_actorUpdateIndex)
		{
			Actor actor = m_actorsCopy[index2];
			actor.Process(false);
			actor.ProcessStimuli();

			++index2;
			if (index2 >= m_actorsCopy.Length)
				index2 = 0;
		}

		m_actorUpdateIndex = index;

		if (!ReferenceEquals(m_playerActor, null))
		{
			m_playerActor.Process(true);
			m_playerActor.ProcessStimuli();
		}
	}

	public void Add(Actor a_actor)
	{
		// Actors with a PlayerController stay out of the round-robin list.
		if (a_actor.GetComponent<PlayerController>() != null)
		{
			m_playerActor = a_actor;
		}
		else
		{
			m_actors.Add(a_actor);
			m_actorsDirty = true;
		}

		Targetable targetable = a_actor.GetComponent<Targetable>();
		if (targetable != null)
		{
			m_actorsByTargetable[targetable] = a_actor;
		}
	}

	public void Remove(Actor a_actor)
	{
		if(m_playerActor == a_actor)
		{
			m_playerActor = null;
		}
		else
		{
			bool removed = m_actors.Remove(a_actor);
			m_actorsDirty = true;
		}

		Targetable targetable = a_actor.GetComponent<Targetable>();
		if (targetable != null)
		{
			m_actorsByTargetable.Remove(targetable);
		}
	}
}
