/*
 * Runs one agent's decision loop from a behaviour tree instance, a list of running actions and a
 * priority-ordered queue of stimuli. ActorManager calls Process each frame, which completes
 * actions whose exit conditions fail, advances the rest, and re-evaluates the tree when something
 * changed or a full update is asked for. It then calls ProcessStimuli, which passes each queued
 * stimulus through stimulus-mode exit checks and a stimulus evaluation of the tree. Running
 * actions enter and leave through AddRunningAction and RemoveRunningAction, which also track which
 * action holds the upper and lower body slots. Soft stimuli are separate named timestamps polled
 * by IsSoftStimulusActive.
 */
using Fentera;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Profiling;

public class Actor : MonoBehaviour
{
	public delegate void StimulusDelegate(Actor a_actor, Stimulus a_stimulus, int a_priority);
	public delegate bool StimulusValidityDelegate(Stimulus a_stimulus);

	[SerializeField] private BehaviourTree m_behaviourTreePrefab;
	[SerializeField] private bool m_canConsumeInput;

	public int BehaviourLevel;

	private BehaviourTree m_behaviourTree;
	private List<Fentera.Action> m_runningActions = new List<Fentera.Action>();
	/// <summary>
	/// Scratch list that GetRunningActions fills and returns; its capacity is kept at least that of
	/// m_runningActions so filling it does not reallocate.
	/// </summary>
	private List<Fentera.Action> m_runningActionsQuery = new List<Fentera.Action>();
	
	private Fentera.Action m_runningActionUpperBody;
	private Fentera.Action m_runningActionLowerBody;
	
	private List<Stimulus> m_stimuli = new List<Stimulus>();
	/// <summary>
	/// Stimuli posted while another is being processed go here, so the loop over m_stimuli is not
	/// changed under it.
	/// </summary>
	private List<Stimulus> m_stimuliBuffer = new List<Stimulus>();
	/// <summary>
	/// Non-null only inside the ProcessStimuli loop, so conditions can read the stimulus being
	/// handled through ActiveStimulus.
	/// </summary>
	private Stimulus m_activeStimulus;

	/// <summary>
	/// A stimulus is acted on only if every delegate returns true; an empty list accepts every
	/// stimulus.
	/// </summary>
	private List<StimulusValidityDelegate> m_isStimulusValid = new List<StimulusValidityDelegate>();

	/// <summary>
	/// Maps each name to Time.time at posting plus the given offset.
	/// </summary>
	private Dictionary<string, float> m_softStimuli = new Dictionary<string, float>();

	/// <summary>
	/// Makes the next Process evaluate the tree once, even when nothing changed; Process then
	/// clears it.
	/// </summary>
	private bool m_forceEvaluate;

	public BehaviourTree BehaviourTreePrefab
	{
		get { return m_behaviourTreePrefab; }
	}

	public BehaviourTree BehaviourTree
	{
		get { return m_behaviourTree; }
	}

	public List<Fentera.Action> RunningActions
	{
		get { return m_runningActions; }
	}

	public Fentera.Action RunningActionUpperBody
	{
		get { return m_runningActionUpperBody; }
	}

	public Fentera.Action RunningActionLowerBody
	{
		get { return m_runningActionLowerBody; }
	}

	public Stimulus ActiveStimulus
	{
		get { return m_activeStimulus; }
	}

	public bool HasAnyStimuli
	{
		get { return m_stimuli.Count > 0; }
	}

	public bool CanConsumeInput
	{
		get { return m_canConsumeInput; }
	}

	public StimulusDelegate OnStimulusPosted { get; set; }
	public List<StimulusValidityDelegate> IsStimulusValid
	{
		get { return m_isStimulusValid; }
	}

	public bool ForceEvaluate
	{
		set { m_forceEvaluate = value; }
	}

	public Fentera.Action[] AllActions
	{
		get
		{
			// Null when there is no tree instance or the tree has no active action tree.
			if (m_behaviourTree != null && m_behaviourTree.ActiveActionTree != null)
				return m_behaviourTree.ActiveActionTree.Actions;
			else
				return null;
		}
	}

	private void Awake()
	{
		// The tree is either taken from the level pool or newly instantiated as a child of this
		// transform; see BehaviourTree.Create.
		m_behaviourTree = BehaviourTree.Create(m_behaviourTreePrefab, transform);
	}

	private void OnEnable()
	{
		// If the manager has not run Awake yet, registration is skipped here; ActorManager.Start
		// later adds any actor it does not hold.
		if (ActorManager.Instance)
		{
			ActorManager.Instance.Add(this);
		}	
	}

	private void OnDisable()
	{
		if (ActorManager.Instance)
		{
			ActorManager.Instance.Remove(this);
		}
	}

	/// <summary>
	/// a_full forces a tree evaluation; otherwise the tree is evaluated only if an action completed
	/// or ForceEvaluate was set.
	/// </summary>
	public void Process(bool a_full)
	{
		bool changed = false;

		// Non-stimulus pass: actions whose exit mode is Exclusive are not checked here.
		changed |= CheckRunningActionExitConditions(false);
		changed |= ProcessRunningActions();

		if (a_full || changed || m_forceEvaluate)
		{
			m_forceEvaluate = false;
			EvaluateBehaviourTree(false);
		}
	}

	public void ProcessStimuli()
	{
		if (m_stimuli.Count > 0)
		{
			for (int i = 0; i < m_stimuli.Count; i++)
			{
				// Stimuli are visited in ascending priority order, the order PostStimulus keeps.
				m_activeStimulus = m_stimuli[i];

				if (IsStimulusValid.All(v => v(m_activeStimulus)))
				{
					CheckRunningActionExitConditions(true);
					EvaluateBehaviourTree(true);
				}
			}

			m_stimuli.Clear();
			m_activeStimulus = null;
		}

		if (m_stimuliBuffer.Count > 0)
		{
			// m_stimuli is empty at this point and the buffer was filled in priority order, so the
			// order is kept. These stimuli are handled on the next call, not this one.
			m_stimuli.AddRange(m_stimuliBuffer);
			m_stimuliBuffer.Clear();
		}
	}

	public void PostStimulus(Stimulus a_stimulus)
	{
		// Insertion sort by Priority, after any entries of equal priority. For priorities
		// [1,3,3,5], a new 3 stops at index 3, behind both 3s.
		List<Stimulus> stimuli = (m_activeStimulus != null ? m_stimuliBuffer : m_stimuli);

		int index = 0;
		while (index < stimuli.Count)
		{
			if (a_stimulus.Priority < stimuli[index].Priority)
				break;
			index++;
		}

		stimuli.Insert(index, a_stimulus);

		if (OnStimulusPosted != null)
		{
			// The index passed is the position in whichever list received the stimulus, which may
			// be the buffer.
			OnStimulusPosted(this, a_stimulus, index);
		}
	}

	/// <summary>
	/// Checks only m_stimuli and not the buffer.
	/// </summary>
	public bool HasStimuli<T>() where T : Stimulus
	{
		for (int i = 0; i < m_stimuli.Count; ++i)
		{
			if (m_stimuli[i] as T != null)
				return true;
		}

		return false;
	}

	public void PostSoftStimulus(string a_softStimulus, float timeOffset = 0.0f)
	{
		if (!m_softStimuli.ContainsKey(a_softStimulus))
		{
			// Posting again overwrites the earlier time; a positive offset moves the stored time
			// forward.
			m_softStimuli.Add(a_softStimulus, Time.time + timeOffset);
		}
		else
		{
			m_softStimuli[a_softStimulus] = Time.time + timeOffset;
		}
	}

	public bool IsSoftStimulusActive(string a_softStimulus, float timeRange)
	{
		if (!m_softStimuli.ContainsKey(a_softStimulus))
		{
			return false;
		}

		// Example: posted at time 10 with offset 0 and range 2, this is true while the time is
		// below 12.
		return m_softStimuli[a_softStimulus] + timeRange > Time.time;
	}

	public void AddRunningAction(Fentera.Action a_action)
	{
		m_runningActions.Add(a_action);
		// Capacity is only ever raised, so the scratch list keeps room for the longest action list
		// seen.
		m_runningActionsQuery.Capacity = Mathf.Max(m_runningActions.Capacity, m_runningActionsQuery.Capacity);

		Fentera.Action.Category cat = a_action.CurrentCategories;

		// A later action overwrites the slot holder. An action with both flags takes both slots.
		if ((cat & Fentera.Action.Category.UpperBody) != 0)
		{
			m_runningActionUpperBody = a_action;
		}
		if ((cat & Fentera.Action.Category.LowerBody) != 0)
		{
			m_runningActionLowerBody = a_action;
		}
	}

	public void RemoveRunningAction(Fentera.Action a_action)
	{
		m_runningActions.Remove(a_action);
		m_runningActionsQuery.Capacity = Mathf.Max(m_runningActions.Capacity, m_runningActionsQuery.Capacity);

		// Slots are cleared according to the removed action's current categories, whichever action
		// holds them at the time.
		Fentera.Action.Category cat = a_action.CurrentCategories;

		if ((cat & Fentera.Action.Category.UpperBody) != 0)
		{
			m_runningActionUpperBody = null;
		}
		if ((cat & Fentera.Action.Category.LowerBody) != 0)
		{
			m_runningActionLowerBody = null;
		}
	}

	/// <summary>
	/// Returns the first match in list order. The `as` cast lets T be an interface. Returns null if
	/// nothing matches.
	/// </summary>
	public T GetRunningAction<T>() where T : class
	{
		int count = m_runningActions.Count;
		for (int i = 0; i < count; i++)
		{
			T action = m_runningActions[i] as T;
			if (!ReferenceEquals(action, null))
			{
				return action;
			}
		}

		return null;
	}

	public Fentera.Action GetRunningAction(System.Type a_type)
	{
		int count = m_runningActions.Count;
		for (int i = 0; i < count; i++)
		{
			Fentera.Action action = m_runningActions[i];
			// IsAssignableFrom also matches subclasses of a_type.
			if (a_type.IsAssignableFrom(action.GetType()))
			{
				return action;
			}
		}

		return null;
	}

	public List<Fentera.Action> GetRunningActions<T>() where T : class
	{
		// Returns the shared scratch list. The next call to either GetRunningActions overload
		// clears and refills it, so callers must copy it to keep it.
		m_runningActionsQuery.Clear();

		int count = m_runningActions.Count;
		for (int i = 0; i < count; i++)
		{
			Fentera.Action action = m_runningActions[i];
			T castAction = action as T;
			if (!ReferenceEquals(castAction, null))
			{
				m_runningActionsQuery.Add(action);
			}
		}

		return m_runningActionsQuery;
	}

	public List<Fentera.Action> GetRunningActions(System.Type a_type)
	{
		m_runningActionsQuery.Clear();

		int count = m_runningActions.Count;
		for (int i = 0; i < count; i++)
		{
			Fentera.Action action = m_runningActions[i];
			if (a_type.IsAssignableFrom(action.GetType()))
			{
				m_runningActionsQuery.Add(action);
			}
		}

		return m_runningActionsQuery;
	}

	public void ClearAllActions()
	{
		// Walks backwards, so if Complete drops an action from the list, the lower indices not yet
		// visited stay in place.
		for (int i = m_runningActions.Count - 1; i >= 0; i--)
		{
			Fentera.Action action = m_runningActions[i];
			action.Complete();
		}
	}

	public void ClearInterruptedActions()
	{
		int i = 0;
		while (i < m_runningActions.Count)
		{
			Fentera.Action action = m_runningActions[i];

			if (!action.Interrupted)
			{
				++i;
			}
			else
			{
				// i is not advanced, so the next pass reads whichever action now sits at index i.
				action.Complete();
			}
		}
	}

	private bool CheckRunningActionExitConditions(bool a_stimulus)
	{
		bool changed = false;

		int count = m_runningActions.Count;
		int i = 0;

		while (i < count)
		{
			Fentera.Action action = m_runningActions[i];

			Stimulus.Mode exitConditionStimulusMode = action.ExitConditionStimulusMode;

			// In a stimulus pass, actions with exit mode None are skipped. In a normal pass,
			// Exclusive actions are skipped. Mixed actions are checked in both.
			if ((a_stimulus && exitConditionStimulusMode != Stimulus.Mode.None) || (!a_stimulus && exitConditionStimulusMode != Stimulus.Mode.Exclusive))
			{
				if (!action.CheckExitConditions())
				{
					action.Complete();
					changed = true;
					// count is lowered and i kept, which matches a list one entry shorter with the
					// next action moved into index i.
					--count;
				}
				else
				{
					++i;
				}
			}
			else
			{
				++i;
			}

		}

		return changed;
	}

	private void EvaluateBehaviourTree(bool a_stimulus)
	{
		m_behaviourTree.Evaluate(a_stimulus);
	}

	private bool ProcessRunningActions()
	{
		bool changed = false;

		int i = 0;
		while (i < m_runningActions.Count)
		{
			Fentera.Action action = m_runningActions[i];
			CustomSampler sampler = action.Sampler;
			// An action whose Process returns false marks the call as changed. Its index is not
			// advanced, so the next pass reads whatever now sits at i.
			if (action.Process())
			{
				++i;
			}
			else
			{
				changed = true;
			}
		}

		return changed;
	}
}
