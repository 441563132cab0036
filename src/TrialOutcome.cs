/*
 * A trial result asset that runs an encounter in two phases. Init loads the encounter prefab, runs
 * its behaviour once, then destroys it. Resolve loads it again and attaches it to the encounter
 * panel; on completion it detaches it, passes its announcements on and reports back. IsCompatible
 * checks whether an outcome fits a trial by exact type, difficulty range and an optional
 * condition. The blackboard carries state between phases, and Save and Load persist it along with
 * the difficulty.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Serialization;
using System.Collections.Generic;
using UnityEngine;

public abstract class TrialOutcome : MonoBehaviour, IAsset, ISerializationCallbackReceiver, IKeywordOwner,
		ITaskHolder, ITaskSystem
{
	public enum PhaseType
	{
		Init,
		Resolve,
	}

	[SerializeField] private int m_minDifficulty;

	/// <summary>
	/// Defaults to the highest difficulty, so a new outcome fits every difficulty up to the cap.
	/// </summary>
	[SerializeField] private int m_maxDifficulty = Trial.MaxDifficulty;

	// Attributes
	[SerializeField] [HideInInspector] private string m_id;
	[SerializeField] [HideInInspector] private string m_assetGuid;

	// Serialized Data
	[SerializeField] [HideInInspector] [AssetBundleLink(typeof(Encounter), "encounters", true)]
	private string m_encounterPrefab;

	[SerializeField] [HideInInspector]
	private Blackboard m_blackboard;

	[SerializeField] [HideInInspector] private OutcomeType m_type;

	[SerializeField] [HideInInspector] private Card.CardTrait m_cardTrait;

	[SerializeField] private bool m_assetVisible;

	[SerializeField] private bool m_universal = true;

	[SerializeField] private ConditionTask m_conditionTask;

	[SerializeField] [HideInInspector] private string m_conditionTaskString;

	private PhaseType m_phase;
	private int m_difficulty;
	/// <summary>
	/// Shared by Init and Resolve; each phase starts a load into the same tracker.
	/// </summary>
	private Encounter.PrefabLoad m_encounterPrefabLoad = new Encounter.PrefabLoad();

	public abstract Type InputType { get; }
	public PhaseType Phase { get { return m_phase; } }
	public Encounter EncounterPrefab { get { return Encounter.ResolveEncounterPrefab(m_encounterPrefab, m_encounterPrefabLoad, this); } }
	public OutcomeType Type { get { return m_type; } }
	public Card.CardTrait CardTrait { get { return m_cardTrait; } }
	public int Difficulty { get { return m_difficulty; } }
	public int MinDifficulty { get { return m_minDifficulty; } }
	public int MaxDifficulty { get { return m_maxDifficulty; } }
	public ConditionTask ConditionTask
	{
		get { return m_conditionTask; }
		set { m_conditionTask = value; }
	}

	public bool Universal {  get { return m_universal; } }

	public static bool IsCompatible(Trial a_trial, TrialOutcome a_outcome)
	{
		if (a_outcome == null)
		{
			return false;
		}

		// Requires the exact type, so a subclass of the expected outcome type is rejected.
		if (a_outcome.GetType() != a_trial.OutcomeType)
		{
			return false;
		}

		if (a_trial.Difficulty < a_outcome.MinDifficulty)
		{
			return false;
		}

		if (a_trial.Difficulty > a_outcome.MaxDifficulty)
		{
			return false;
		}

		if (a_outcome.ConditionTask != null)
		{
			// The condition runs with this outcome as agent, its own blackboard, and no nested
			// blackboards.
			if (!a_outcome.ConditionTask.CheckCondition(a_outcome.agent, a_outcome.blackboard, a_outcome.nestedBlackboards))
			{
				return false;
			}
		}

		return true;
	}

	private void OnEnable()
	{
		// Runs on every enable, so owner and blackboard bindings are restored after reactivation.
		SendTaskOwnerDefaults();
		UpdateBBFields();
	}

	public void UpdateBBFields()
	{
		NodeCanvas.Framework.BBParameter.SetBBFields(this, m_blackboard);

		UpdateTraitBBFields();
	}

	public void UpdateTraitBBFields()
	{
		Card.CardTrait.UpdateBBFields(CardTrait, blackboard, gameObject);
	}

	public Fentera.Data.TrialOutcomeData Save()
	{
		Fentera.Data.TrialOutcomeData data = new Fentera.Data.TrialOutcomeData();

		data.Id = AssetId;
		// Only the id, blackboard contents and difficulty are stored; the phase and encounter
		// state are not.
		data.BlackboardData = m_blackboard.Save();
		data.Difficulty = Difficulty;

		return data;
	}

	public void Load(Fentera.Data.TrialOutcomeData a_data)
	{
		m_blackboard.Load(a_data.BlackboardData);
		// Restores the difficulty directly, without running Init.
		m_difficulty = a_data.Difficulty;
	}

	public void Init(TrialCard a_trialCard, int a_difficulty, Action a_callback)
	{
		m_phase = PhaseType.Init;
		m_difficulty = a_difficulty;

		Encounter.StartPrefabLoad(m_encounterPrefab, m_encounterPrefabLoad);
		// The encounter is instantiated only after the asynchronous prefab load finishes, in a
		// coroutine owned by this component.
		StartCoroutine(Encounter.WaitForPrefabLoad(m_encounterPrefabLoad, () => Init_StartEncounter(a_trialCard, a_callback)));
	}

	private void Init_StartEncounter(TrialCard a_trialCard, Action a_callback)
	{
		var initEncounter = Instantiate(EncounterPrefab);
		// The encounter is given this outcome's blackboard, so values its behaviour writes remain
		// after it is destroyed.
		initEncounter.blackboard = blackboard;
		initEncounter.RunBehaviour(a_trialCard, () => OnInitComplete(initEncounter, a_callback));
	}

	private void OnInitComplete(Encounter a_initEncounter, Action a_callback)
	{
		// The init encounter is destroyed before the callback, so the callback never sees it.
		Destroy(a_initEncounter.gameObject);

		if (a_callback != null)
		{
			a_callback();
		}
	}

	public void Resolve(TrialCard a_trialCard, Action<TrialOutcome> a_callback)
	{
		m_phase = PhaseType.Resolve;

		Encounter.StartPrefabLoad(m_encounterPrefab, m_encounterPrefabLoad);
		StartCoroutine(Encounter.WaitForPrefabLoad(m_encounterPrefabLoad, () => Resolve_BeginEncounter(a_trialCard, a_callback)));
	}

	private void Resolve_BeginEncounter(TrialCard a_trialCard, Action<TrialOutcome> a_callback)
	{
		var encounter = Instantiate(EncounterPrefab);
		encounter.blackboard = blackboard;
		// Unlike in Init, the resolve encounter is shown on the encounter panel and started with
		// Begin rather than RunBehaviour.
		CardTableManager.Instance.EncounterPanel.AttachEncounter(encounter);
		encounter.Begin(a_trialCard, () => Resolve_Complete(encounter, a_callback));
	}

	private void Resolve_Complete(Encounter a_encounter, Action<TrialOutcome> a_callback)
	{
		CardTableManager.Instance.EncounterPanel.DetachEncounter(a_encounter);

		// Map selection is blocked before the callback runs; this code does not unblock it.
		UISelection.BlockSelection(Map.Instance.SelectableGroup);

		// Announcements are copied before the encounter is destroyed, then passed to the default
		// collection if one exists.
		AnnouncementsCollection collection = new AnnouncementsCollection(a_encounter.behaviour.Announcements);
		Destroy(a_encounter.gameObject);

		AnnouncementsCollection defaultCollection = Announcement.DefaultAnnouncementsCollection;

		if (defaultCollection != null)
		{
			AnnouncementsCollection.Pass(collection, defaultCollection);
		}

		if (a_callback != null)
		{
			a_callback(this);
		}
	}

	public string AssetId { get { return m_id; } }
	public string AssetGuid { get { return m_assetGuid; } }

	[SerializeField]
	public enum OutcomeType
	{
		Success,
		Failure,
	}

	public void OnBeforeSerialize() { }

	public void OnAfterDeserialize()
	{
		// Skipped under runtime optimisations for positive instance IDs; otherwise a non-empty
		// string replaces the condition task.
		if (JSONSerializer.RuntimeOptimisations && GetInstanceID() > 0)
		{
			return;
		}

		if (!string.IsNullOrEmpty(m_conditionTaskString))
		{
			m_conditionTask = JSONSerializer.Deserialize<ConditionTask>(m_conditionTaskString);
		}
	}

	#region IKeywordOwner

	public IEnumerable<Keyword> Keywords
	{
		get
		{
			// Yields nothing when no trait is set.
			if (CardTrait != null && CardTrait.Trait != null)
			{
				foreach (Keyword keyword in CardTrait.Trait.Keywords)
				{
					yield return keyword;
				}
			}
		}
	}

	#endregion

	#region NodeCanvas

	public IEnumerable<NodeCanvas.Framework.Task> Tasks
	{
		get
		{
			if (m_conditionTask != null)
			{
				yield return m_conditionTask;
			}
		}
	}

	public NodeCanvas.Framework.Agent agent
	{
		get { return NodeCanvas.Framework.Agent.Make(this); }
	}

	public NodeCanvas.Framework.IBlackboard blackboard
	{
		get { return m_blackboard; }
	}

	public List<NodeCanvas.Framework.IBlackboard> nestedBlackboards
	{
		// Returning null leaves condition checks with only this outcome's blackboard.
		get { return null; }
	}

	public float elapsedTime
	{
		get { return 0; }
	}

	public UnityEngine.Object baseObject
	{
		get { return this; }
	}

	public void SendTaskOwnerDefaults()
	{
		foreach (NodeCanvas.Framework.Task task in Tasks)
		{
			task.SetOwnerSystem(this);
		}
	}

	public void SendEvent(EventData eventData)
	{
		if (eventData != null)
		{
			NodeCanvas.Framework.Agent agent = (this as ITaskSystem).agent;
			// Events go to the agent's GameObject as OnCustomEvent; a null event or a null agent
			// sends nothing.
			if (!agent.IsNull)
			{
				agent.gameObject.SendMessage("OnCustomEvent", eventData, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	#endregion
}
