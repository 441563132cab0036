/*
 * An abstract graph node that runs another Encounter as a nested behaviour and resumes its own
 * tree when that finishes. OnEnter takes the parent Encounter from the agent, may instantiate the
 * nested encounter, primes its blackboard and runs it with a completion callback. OnNestedComplete
 * marks success, unsubscribes choices, passes announcements and the continue-disable flag upward,
 * then continues the parent tree at the chosen out connection. Subclasses supply the prefab and
 * choose lazy instantiation, and lazily made instances are destroyed on exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using UnityEngine;

public abstract class EncounterNode : ConditionNode, ITaskHolderProxy, ICardHolder, ICardHolderProxy
{
	[SerializeField]
	[HideInInspector]
	public List<ConditionTask> m_conditions = new List<ConditionTask>();

	private Encounter m_encounterInstance;
	private Encounter m_parent;

	public Encounter EncounterInstance { get { return m_encounterInstance; } }

	public override List<ConditionTask> Conditions { get { return m_conditions; } }
	public abstract bool LazyInstantiate { get; }
	public abstract Encounter EncounterPrefab { get; }

	/// <summary>
	/// Prefers the running instance's blackboard, falls back to the prefab's, and is null when
	/// neither exists.
	/// </summary>
	public NodeCanvas.Framework.IBlackboard NestedBlackboard
	{
		get
		{
			if (EncounterInstance != null)
			{
				return EncounterInstance.blackboard;
			}

			Encounter encounterPrefab = EncounterPrefab;
			if (encounterPrefab != null)
			{
				return encounterPrefab.blackboard;
			}

			return null;
		}
	}

	[SerializeField]
	[HideInInspector]
	[IncludeParseVariables]
	public BlackboardPrimer m_bbPrimer = new BlackboardPrimer();

	public override void OnChildConnected (int a_index)
	{
		// A null placeholder keeps condition i paired with out connection i; the count check stops
		// a list that is already aligned from growing twice.
		if (m_conditions.Count < outConnections.Count)
		{
			m_conditions.Insert(a_index, null);
		}
	}

	public override void OnChildDisconnected (int a_index)
	{
		m_conditions.RemoveAt(a_index);
	}

	protected override void OnEnter (Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards)
	{
		// m_parent is kept so OnExit can later remove the lazily created instance from the
		// parent's tree.
		m_parent = a_agent.Component as Encounter;

		if (LazyInstantiate)
		{
			InstantiateEncounter(m_parent.behaviour, m_parent.transform);
		}

		// Without an instance or graph the node completes at once and continues the tree
		// synchronously.
		if (EncounterInstance == null || EncounterInstance.graph == null)
		{
			OnNestedComplete(a_agent, a_blackboard, a_nestedBlackboards);
		}
		else
		{
			// Stays Running until the nested behaviour invokes the callback below.
			status = Status.Running;

			EncounterInstance.ParentEncounter = m_parent;
			// The primer is applied before the nested run starts, so the nested graph begins with
			// the primed values.
			m_bbPrimer.Apply(EncounterInstance.blackboard);
			EncounterInstance.RunAsNestedBehaviour(m_parent, () => { OnNestedComplete(a_agent, a_blackboard, a_nestedBlackboards); });
		}
	}

	protected override void OnExit()
	{
		base.OnExit();

		// Only lazily created instances are removed and destroyed; eager ones persist between
		// entries.
		if (m_parent != null && LazyInstantiate && m_encounterInstance != null)
		{
			m_parent.behaviour.RemoveNestedEncounterInstance(m_encounterInstance);
			UnityEngine.Object.Destroy(m_encounterInstance.gameObject);
		}
	}

	public void InstantiateEncounter(EncounterTree a_parent, Transform a_transform)
	{
		Encounter encounterPrefab = EncounterPrefab;
		if (encounterPrefab != null)
		{
			Encounter nestedEncounterInstance = a_parent.GetNestedEncounterInstance(encounterPrefab, a_transform);

			m_encounterInstance = nestedEncounterInstance;
			// Subclass hook, reached only when a prefab exists.
			OnInstantiateEncounter(m_encounterInstance);
		}
	}
	protected virtual void OnInstantiateEncounter(Encounter a_encounter)
	{
	}

	private void OnNestedComplete(Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards)
	{
		status = Status.Success;
		if (EncounterInstance != null)
		{
			Encounter.UnsubscribeToChoices(a_agent.Component as Encounter, EncounterInstance.graph);
		}

		EncounterTree nestedEncounterTree = EncounterInstance != null ? EncounterInstance.graph as EncounterTree : null;
		if (nestedEncounterTree != null)
		{
			AnnouncementsCollection.Pass(nestedEncounterTree.Announcements, EncounterTree.Announcements);

			// The flag is only ever raised here, never cleared.
			if (nestedEncounterTree.DisableContinue)
			{
				EncounterTree.DisableContinue = true;
			}
		}

		// The out connection is picked by this node's conditions, then the parent tree resumes
		// there.
		int index = GetOutConnectionIndex(a_agent, a_blackboard, a_nestedBlackboards);

		EncounterTree.Continue(index);
	}

	public System.Collections.Generic.IEnumerable<ITaskHolder> GetTaskHolders()
	{
		yield break;
	}

	/// <summary>
	/// The prefab is exposed as a proxy so its tasks are found through it.
	/// </summary>
	public System.Collections.Generic.IEnumerable<ITaskHolderProxy> GetTaskHolderProxies()
	{
		Encounter encounterPrefab = EncounterPrefab;
		if (encounterPrefab != null)
		{
			yield return encounterPrefab;
		}
	}

	/// <summary>
	/// Yields no cards in this base; subclasses add their own.
	/// </summary>
	public virtual System.Collections.Generic.IEnumerable<Card> GetCards()
	{
		Encounter encounterPrefab = EncounterPrefab;
		if (encounterPrefab != null)
		{
		}
		yield break;
	}

	public System.Collections.Generic.IEnumerable<ICardHolder> GetCardHolders()
	{
		yield break;
	}

	public System.Collections.Generic.IEnumerable<ICardHolderProxy> GetCardHolderProxies()
	{
		Encounter encounterPrefab = EncounterPrefab;
		if (encounterPrefab != null)
		{
			yield return encounterPrefab;
		}
	}
}
