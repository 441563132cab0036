/*
 * Runs one combat encounter as a scene-wide singleton component. Init takes the encounter Data,
 * registers spawner prefabs from its spawner cards, adds a kill-all objective when none is
 * configured, and queues every objective. Update then initializes the queued objectives one at a
 * time and runs the init callback once the queue is empty. Begin starts the elapsed-time clock and
 * raises OnStarted. Objective completion, objective failure, player death and the optional
 * duration timer lead to Complete, Fail or OnDurationElapsed, which stop the clock and report the
 * result through static events held in CombatEncounterEvents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fentera.Cameras;
using Fentera.EnvironmentalStates;
using UnityEngine;
using Object = UnityEngine.Object;

public class CombatEncounter : MonoBehaviour
{
	/// <summary>
	/// Configuration for one encounter. Init appends the prefabs from SpawnerCards to EnemySpawners
	/// or FriendlySpawners and may add a default objective, so the object passed in is changed in
	/// place.
	/// </summary>
	[Serializable]
	public class Data
	{
		public string Id;
		public ObjectiveRequirementType ObjectiveRequirement;
        /// <summary>
        /// Length of the timed phase in seconds. The timer only runs when this is above zero (see
        /// Begin).
        /// </summary>
        public float Duration;
        public UIDialogue TutorialUIDialoguePrefab;
        public bool ShowTutorialHints;
        public bool SuppressCompanionVoice;
        public int CompanionVoiceIndex;
        public VariableString TimerText;
        public StringLibrary StringLibrary;
        public List<CombatObjective> Objectives = new List<CombatObjective>();
		public List<AISpawner> EnemySpawners = new List<AISpawner>();
		public List<AISpawner> FriendlySpawners = new List<AISpawner>();
		public List<SpawnerCard> SpawnerCards = new List<SpawnerCard>();
	}

	public class SceneData
	{
        public Scene Scene;
        public EnvironmentStateType EnvironmentStateType;
	    public bool RandomEnvironmentStateType;
	}

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. When several encounters exist, Instance returns the
    /// last one to wake.
    /// </summary>
    private static CombatEncounter m_instance;

    private SpawnerDelegate m_onEnemySpawnerCreated;

    private CombatEncounter.Data m_data;

    private CompleteContext m_completeContext;

    /// <summary>
    /// Counts spawned AI that carry an Actor component; see OnSpawnerSpawned.
    /// </summary>
    private int m_spawnedActors;

    private bool m_devStealEquipment;
    private bool m_hasSentComplete = false;
    private UIDialogue m_tutorialUIDialoguePrefab;

    // Properties > Instance

    public static CombatEncounter Instance
    {
	    get {return m_instance;}
    }

    // Properties > Public

    public List<AISpawner> EnemySpawners
    {
	    get {return m_enemySpawners;}
    }

    public List<AISpawner> FriendlySpawners
    {
	    get {return m_friendlySpawners;}
    }

    public List<SpawnerCard> SpawnerCards
    {
        get {return m_spawnerCards;}
    }

    public SpawnerDelegate OnEnemySpawnerCreated
    {
        get {return m_onEnemySpawnerCreated;}
        set {m_onEnemySpawnerCreated = value;}
    }

    public CompleteContext EncounterCompleteContext
    {
        get {return m_completeContext;}
    }

	public int SpawnedActors
	{
		get {return m_spawnedActors;}
	}

    /// <summary>
    /// True as soon as Duration is zero or less, even though no timer runs in that case.
    /// </summary>
    public bool HasDurationElapsed
    {
        get {return m_timeElapsed >= Duration;}
    }

	public UIDialogue TutorialUIDialoguePrefab
    {
        get
        {
            return m_tutorialUIDialoguePrefab;
        }
    }

	public List<CombatObjective> Objectives
	{
		get {return m_data.Objectives;}
	}

    public OnCombatHandler OnDurationElapsedEvent
    {
	    get;
	    set;
    }

    public float Duration
    {
        get {return m_data.Duration;}
    }

    public float TimeElapsed
    {
        get {return m_timeElapsed;}
    }

    public bool ShowTutorialHints
    {
        get {return m_data.ShowTutorialHints;}
    }

    public bool SuppressCompanionVoice
    {
        get {return m_data.SuppressCompanionVoice;}
    }

    public int CompanionVoiceIndex
    {
        get {return m_data.CompanionVoiceIndex;}
    }

    public List<AI> AIWithHealthBars
    {
        get {return m_aiWithHealthBars;}
    }

    public bool AllowInput
    {
        get {return m_allowInput;}
        set {m_allowInput = value;}
    }

    // Public Events

    public static OnCombatHandler OnTransitionIn
    {
	    // These static events live on the CombatEncounterEvents singleton rather than on this
	    // component. Handlers added here therefore stay attached across encounter instances until
	    // that singleton is disposed.
	    set { CombatEncounterEvents.Instance.OnTransitionIn = value; }
	    get { return CombatEncounterEvents.Instance.OnTransitionIn; }
    }

    public static OnCombatHandler OnTransitionInComplete
    {
	    set { CombatEncounterEvents.Instance.OnTransitionInComplete = value; }
	    get { return CombatEncounterEvents.Instance.OnTransitionInComplete; }
    }

    public static OnCombatHandler OnStarted
    {
	    set { CombatEncounterEvents.Instance.OnStarted = value; }
	    get { return CombatEncounterEvents.Instance.OnStarted; }
    }

    public static OnCombatHandler OnComplete
    {
	    set { CombatEncounterEvents.Instance.OnComplete = value; }
	    get { return CombatEncounterEvents.Instance.OnComplete; }
    }

    public static OnCombatHandler OnFailed
    {
	    set { CombatEncounterEvents.Instance.OnFailed = value; }
	    get { return CombatEncounterEvents.Instance.OnFailed; }
    }

    // Properties > Based on Configuration

    public bool IsComplete
    {
        get
        {
            // In a dev run with no Encounter instance, the encounter never counts as complete.
            if (Game.IsDevRun && Encounter.Instance == null)
            {
                return false;
            }

            // All: every non-optional objective must have a CompleteContext, whether it succeeded
            // or not, and optional ones are skipped. With no required objectives this falls
            // through to true.
            if (m_data.ObjectiveRequirement == ObjectiveRequirementType.All)
            {
                for (var o = 0; o < m_data.Objectives.Count; o++)
                {
                    var combatObjective = m_data.Objectives[o];
                    if (combatObjective.Optional)
                    {
                        continue;
                    }

                    if (combatObjective.CompleteContext == null)
                    {
                        return false;
                    }
                }
            }
            else if (m_data.ObjectiveRequirement == ObjectiveRequirementType.Any)
            {
                // Any: the first required objective with a successful context completes the
                // encounter. Otherwise the encounter is complete only when every required
                // objective has a context. For example, two required objectives that both finished
                // unsuccessfully give true, while one unfinished objective gives false.
                var allObjectivesComplete = true;
                for (var o = 0; o < m_data.Objectives.Count; o++)
                {
                    var combatObjective = m_data.Objectives[o];
                    if (combatObjective.Optional)
                    {
                        continue;
                    }

                    if (combatObjective.CompleteContext != null)
                    {
                        if (combatObjective.CompleteContext.Success)
                        {
                            return true;
                        }
                        continue;
                    }

                    allObjectivesComplete = false;
                }

                if (allObjectivesComplete)
                {
                    return true;
                }

                return false;
            }

            // Reached by All when no required objective lacks a context, and by any other
            // requirement value.
            return true;
        }
    }

    public int NumberOfActiveEnemySpawners
    {
        get
        {
            // Counts spawners made by CreateSpawner whose IsComplete is false.
            int numberOfActiveEnemySpawners = 0;
            for (int i = 0; i < m_enemySpawners.Count; i++)
            {
                AISpawner spawner = m_enemySpawners[i];
                if (!spawner.IsComplete)
                {
                    numberOfActiveEnemySpawners++;
                }
            }

            return numberOfActiveEnemySpawners;
        }
    }

	// MonoBehaviour Functions

	void Awake()
    {
    	m_instance = this;
    }

    void Start()
	{
		// PlayerController.Instance must exist by the time this component starts. The subscription
		// is removed again in OnDestroy.
		Destroyable playerDestroyable = PlayerController.Instance.GetComponent<Destroyable>();
		playerDestroyable.OnDestroyed += OnPlayerDeath;
    }

    void Update()
    {
	    // Objectives are initialized one at a time. The next one is dequeued only after
	    // OnInitObjectiveComplete has cleared the current one, so an objective whose Init finishes
	    // at once still leaves the next for the following frame.
	    if (m_currentInitObjective == null)
	    {
		    if (m_objectiveInitQueue.Count > 0)
		    {
			    m_currentInitObjective = m_objectiveInitQueue.Dequeue();
			    InitObjective(m_currentInitObjective, OnInitObjectiveComplete);
		    }
    	}

	    if (m_timeIsActive)
	    {
		    // The clock starts in Begin and stops in ApplyCompleteContext or OnDurationElapsed.
		    // m_timer also gates the duration check, so the elapsed event fires once.
		    m_timeElapsed += Time.deltaTime;

		    if (m_timer)
		    {
			    if (HasDurationElapsed)
			    {
				    OnDurationElapsed();
			    }
		    }
	    }
    }

    void OnDestroy()
    {
	    m_instance = null;

	    // Enemies

        for (int i = 0; i < m_enemySpawners.Count; i++)
        {
	        AISpawner spawner = m_enemySpawners[i];
	        // Unity's overloaded bool check skips spawners that have already been destroyed.
	        if (spawner)
	        {
		        spawner.OnAISpawned -= OnSpawnerSpawned;
	        }
		}

		m_enemySpawners.Clear();

		// Companions

		for (int i = 0; i < m_friendlySpawners.Count; i++)
        {
	        AISpawner spawner = m_friendlySpawners[i];
	        if (spawner)
	        {
		        spawner.OnAISpawned -= OnSpawnerSpawned;
	        }
        }

        m_friendlySpawners.Clear();

        // Player

        PlayerController playerController = PlayerController.Instance;
        // The player may already be gone during teardown, so both the controller and its
        // Destroyable are checked before unsubscribing.
        if (playerController)
        {
	        Destroyable playerDestroyable = playerController.GetComponent<Destroyable>();
	        if (playerDestroyable)
	        {
		        playerDestroyable.OnDestroyed -= OnPlayerDeath;
	        }
        }
    }

    // Public

    public void Init(Data a_data, Action a_callback)
    {
        m_data = a_data;

        // Each card's prefab is preloaded and appended after any spawners already listed in the
        // Data, so CreateSpawner indices count those listed spawners first. Cards for a team other
        // than Enemy or Player throw.
        if (m_data.SpawnerCards != null)
        {
	        foreach (SpawnerCard spawnerCard in m_data.SpawnerCards)
	        {
		        AISpawner spawnerPrefab = spawnerCard.AISpawnerPrefab;
		        spawnerPrefab.Preload();

		        switch (spawnerCard.Team)
		        {
			        case TeamType.Enemy:
				        m_data.EnemySpawners.Add(spawnerPrefab);
				        break;
			        case TeamType.Player:
				        m_data.FriendlySpawners.Add(spawnerPrefab);
				        break;
			        default:
				        throw new NotSupportedException();
		        }
	        }
        }

        foreach (SpawnerCard spawnerCard in a_data.SpawnerCards)
        {
            m_spawnerCards.Add(spawnerCard);
        }

        m_tutorialUIDialoguePrefab = a_data.TutorialUIDialoguePrefab;
        // Kept until the last queued objective reports that its init has finished.
        m_initCallback = a_callback;

        // An encounter with no objectives gets a kill-all objective, so the queued list is never
        // empty.
        if(m_data.Objectives.Count == 0)
        {
            m_data.Objectives.Add(new CombatObjectiveKillAll());
        }

        // Objectives are not initialized here; Update takes them from this queue one by one.
        foreach (CombatObjective combatObjective in m_data.Objectives)
        {
            m_objectiveInitQueue.Enqueue(combatObjective);
        }
    }

    // Private

    private void InitObjective(CombatObjective a_objective, Action a_callback)
    {
	    // Events are subscribed after Init returns, so only completion or failure raised after
	    // that point reaches this encounter.
	    a_objective.Init(this, a_callback);
	    a_objective.OnObjectiveComplete += OnObjectiveComplete;
	    a_objective.OnObjectiveFail += OnObjectiveFail;
    }

    private void OnInitObjectiveComplete()
    {
	    m_currentInitObjective = null;

	    // The init callback runs only when the objective that just finished was the last one
	    // queued.
	    if (m_objectiveInitQueue.Count == 0)
	    {
		    if (m_initCallback != null)
		    {
			    m_initCallback();
		    }
	    }
    }

    public Data GetData()
    {
        return m_data;
    }

    /// <summary>
    /// Returns the first objective of type T, or null when none matches.
    /// </summary>
    public T GetObjective<T>() where T : CombatObjective
    {
        return Objectives.FirstOrDefault(o => o is T) as T;
    }

    public AISpawner CreateSpawner(SpawnerInfo a_spawnerInfo)
    {
        // A negative LocationIndex makes the spawn point share the prefab's Index. For example,
        // LocationIndex -1 with Index 2 uses spawn point 2 and prefab 2, while LocationIndex 0
        // with Index 2 uses spawn point 0 and prefab 2.
        int i = a_spawnerInfo.LocationIndex < 0 ? a_spawnerInfo.Index : a_spawnerInfo.LocationIndex;
        var spawnerPoint = LevelManager.Instance.CurrentLevel.GetSpawner(a_spawnerInfo.Team, i);

        AISpawner spawnerPrefab;
		switch (a_spawnerInfo.Team)
		{
	        case TeamType.Enemy:
				spawnerPrefab = m_data.EnemySpawners[a_spawnerInfo.Index];
		        break;
	        case TeamType.Player:
				spawnerPrefab = m_data.FriendlySpawners[a_spawnerInfo.Index];
		        break;
	        default:
		        throw new NotSupportedException();
        }

		// The new spawner is parented under this encounter's transform and placed at the level's
		// spawn point.
		AISpawner spawner = AISpawner.Create(spawnerPrefab, a_spawnerInfo.Card, a_spawnerInfo.Team, transform, spawnerPoint.position, spawnerPoint.rotation);
		switch (spawner.Team)
        {
	        case TeamType.Enemy:
				m_enemySpawners.Add(spawner);

				// Only enemy spawners raise OnEnemySpawnerCreated; friendly ones are only
				// recorded.
				if (OnEnemySpawnerCreated != null)
		        {
			        OnEnemySpawnerCreated(spawner);
		        }
		        break;
	        case TeamType.Player:
	        {
		        m_friendlySpawners.Add(spawner);
		        break;
	        }
	        default:
		        throw new NotSupportedException();
        }

        if (a_spawnerInfo.Card != null)
        {
            // Without a card, the Brimstone flag is left as AISpawner.Create set it.
            spawner.Brimstone = a_spawnerInfo.Card.Rarity == CardRarity.Brimstone;
        }

        // Removed again in OnDestroy for spawners in both lists.
        spawner.OnAISpawned += OnSpawnerSpawned;
        return spawner;
    }

    // Private

    private void OnSpawnerSpawned(AI a_ai)
	{
		// Only AI carrying an Actor component count toward SpawnedActors. The health-bar list
		// depends only on the AI's Ref settings.
		Actor actor = a_ai.GetComponent<Actor>();
		if (actor != null)
		{
			m_spawnedActors++;
		}

        if (a_ai.Ref.ShowHealthBar)
        {
            AIWithHealthBars.Add(a_ai);
        }
	}

    // Private
    // On Duration Elapsed

	private void OnDurationElapsed()
	{
		// Both flags are cleared before the event is raised, so Update does not fire it again on
		// the next frame.
		m_timeIsActive = false;
		m_timer = false;

		if (OnDurationElapsedEvent != null)
		{
			OnDurationElapsedEvent(this);
		}
    }

    // Public
    // On Begin

    public void Begin()
    {
        m_timeIsActive = true;
        // A Duration of zero or less leaves the timer off, so the encounter never ends by time,
        // while TimeElapsed still grows.
        m_timer = Duration > 0f;

	    if (OnStarted != null)
	    {
		    OnStarted(this);
	    }
    }

    // Events

    private void OnObjectiveComplete(CombatObjective a_objective, CombatEncounter.CompleteContext a_context)
    {
        // The context passed on is that of the objective that just finished, and it becomes
        // EncounterCompleteContext.
        if (IsComplete)
        {
			Complete(a_context);
        }
    }

    private void OnObjectiveFail(CombatObjective a_objective, CombatEncounter.CompleteContext a_context)
    {
        // Failure of an optional objective is ignored; failure of any required one fails the whole
        // encounter.
        if (a_objective.Optional)
        {
            return;
        }

        Fail(a_context);
    }

    // Public
    // On Complete

    public void Complete(CombatEncounter.CompleteContext a_completeContext)
    {
        ApplyCompleteContext(a_completeContext);

        // In a dev run no OnComplete listeners are called; the game state switches straight to
        // GameState_Level_Out.
        if (!Game.IsDevRun)
        {
            if (OnComplete != null)
            {
                OnComplete(this);
            }
        }
        else
        {
            Debug.Log("IsDevRun - CombatEncounter->Complete() - Game.Instance.SetActiveGameState<GameState_Level_Out>();");
            Game.Instance.SetActiveGameState<GameState_Level_Out>();
        }
    }

    // On Player Death

    private void OnPlayerDeath(Destroyable a_destroyable, ICombatEffectContainer a_container)
    {
        // Set before Fail, so the pending death is already recorded when OnFailed listeners run.
        Player.Instance.SetPendingDeath(PlayerDeathType.Combat);
        
        CompleteContext completeContext = new CompleteContext();
        // The source of the killing effect container becomes the final object, which
        // CompleteContext.IsInCameraFrustum later tests against the camera.
        completeContext.FinalObject = a_container.Source.gameObject;
        completeContext.FinalEffectContainer = a_container;
        completeContext.Success = false;
        Fail(completeContext);    
    }

    // On Failed
    // Public

    public void Fail(CombatEncounter.CompleteContext a_completeContext)
    {
        ApplyCompleteContext(a_completeContext);

        // As in Complete, dev runs skip OnFailed and switch straight to GameState_Level_Out.
        if (!Game.IsDevRun)
        {
            if (OnFailed != null)
            {
                OnFailed(this);
            }
        }
        else
        {
            Debug.Log("IsDevRun - CombatEncounter->Fail() - Game.Instance.SetActiveGameState<GameState_Level_Out>();");
            Game.Instance.SetActiveGameState<GameState_Level_Out>();
        }
    }

    // Apply Complete Context
    // Private

    private void ApplyCompleteContext(CompleteContext a_completeContext)
    {
        // Stopping the clock here means TimeElapsed keeps the value it had when the encounter
        // ended.
        m_timer = false;
        m_timeIsActive = false;

        m_completeContext = a_completeContext;
    }

    // Public

    public void AddExitTrigger(ExitTrigger a_exitTrigger)
    {

    }
    
    private CombatObjective m_currentInitObjective;
    private Action m_initCallback;

    private float m_timeElapsed;
    /// <summary>
    /// m_timer decides whether Update checks Duration; m_timeIsActive decides whether time
    /// accumulates at all.
    /// </summary>
    private bool m_timer;
    private bool m_timeIsActive;
    private bool m_allowInput;

    private List<AISpawner> m_enemySpawners = new List<AISpawner>();
	private List<AISpawner> m_friendlySpawners = new List<AISpawner>();
	private List<SpawnerCard> m_spawnerCards = new List<SpawnerCard>();

    private Queue<CombatObjective> m_objectiveInitQueue = new Queue<CombatObjective>();
    private List<AI> m_aiWithHealthBars = new List<AI>();

    // CombatEncounterEvents

    public class CombatEncounterEvents
	{
	    public OnCombatHandler OnTransitionIn;
	    public OnCombatHandler OnTransitionInComplete;
	    public OnCombatHandler OnStarted;
	    public OnCombatHandler OnComplete;
	    public OnCombatHandler OnFailed;
	    
		private static CombatEncounterEvents m_Instance = null;
	
		public static CombatEncounterEvents Instance
		{
			get
			{
				// Created on first access, so CombatEncounter's static events can be read or
				// assigned before any encounter exists.
				if (m_Instance == null)
				{
					m_Instance = new CombatEncounterEvents();
				}

				return m_Instance;
			}
		}
		
		/// <summary>
		/// Drops the shared instance. The next access to Instance builds a fresh one with no
		/// handlers.
		/// </summary>
		public void Dispose()
		{
			if(m_Instance != null)
			{
				m_Instance = null;
			}
		}
	}

	public delegate void OnCombatHandler(CombatEncounter a_combatEncounter);
	public delegate void SpawnerDelegate(AISpawner a_spawner);
	public delegate void SpawnerCompleteDelegate(AISpawner a_spawner, GameObject a_finalObject, ICombatEffectContainer a_finalEffectContainer);
	public delegate System.Collections.IEnumerator TransitionDelegate();

	/// <summary>
	/// Outcome of an encounter: the object and effect container that ended it, and whether it
	/// succeeded.
	/// </summary>
	[Serializable]
	public class CompleteContext
	{
        public GameObject FinalObject;
        public ICombatEffectContainer FinalEffectContainer;
        public bool Success;

	    public bool IsInCameraFrustum
	    {
	        get
	        {
	            if (FinalObject == null)
	            {
	                return false;
	            }
	 
	            // A zero-size box at the object's position, so the test is whether that single
	            // point lies in the player camera's frustum.
	            Bounds bounds = new Bounds(FinalObject.transform.position, Vector3.zero);
	            return PlayerCamera.Instance.IsWithinFrustum(bounds);
	        }
	    }
	}
	
	/// <summary>
	/// Decides how IsComplete combines the non-optional objectives.
	/// </summary>
	public enum ObjectiveRequirementType
	{
		All,
		Any
	}
}
