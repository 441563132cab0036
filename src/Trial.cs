/*
 * Drives one trial through phases, each chaining asynchronous callbacks. Init resets the status,
 * runs an optional Init encounter, then picks and instantiates a success outcome and then a
 * failure outcome. StartTrial, Resolve and UpdateProgress each build an Encounter from the
 * asynchronously loaded prefab and run it, either detached or attached to the encounter panel. The
 * attached runs end by discarding the display cards before their completion callback destroys the
 * encounter. SetStatus records success or failure, and ExecuteOutcome then runs the matching
 * outcome and destroys it. Save and Load persist the outcomes, difficulty, dealer card ids and
 * boss string keys.
 */
using Fentera;
using Action = System.Action;
using Fentera.Data;
using NodeCanvas.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Status, both chosen outcomes, the tracked dealer cards and the objective channel are shared
/// state across all phase methods, so callers are expected to run Init before StartTrial, Resolve
/// or ExecuteOutcome.
/// </summary>
public abstract class Trial : MonoBehaviour, IKeywordOwner, IValidatable, ITaskHolderProxy, IStatModSource
{
    //----------------------------------------------------------
    public enum PhaseType
    {
        /// <summary>
        /// CreateEncounter stores one of these in m_phase: Init from Init, Start from StartTrial,
        /// Resolve from Resolve and UpdateProgress from UpdateProgress.
        /// </summary>
        Init = 0,
        Start,
        Resolve,
        UpdateProgress
    }

    //----------------------------------------------------------
    public enum StatusType
    {
        /// <summary>
        /// Init resets to InProgress. SetStatus maps each value to an objective state, and Outcome
        /// returns null for InProgress.
        /// </summary>
        InProgress = 0,
        Success,
        Failure
    }

    //----------------------------------------------------------
    public static readonly int MaxDifficulty = 9;

    //----------------------------------------------------------
    [SerializeField]
    [HideInInspector]
    [AssetBundleLink(typeof(Encounter), "encounters", true)]
    private string m_encounterPrefab;

    /// <summary>
    /// Each encounter created by CreateEncounter is given this same blackboard, so encounters and
    /// this trial read and write shared variables through it.
    /// </summary>
    [SerializeField]
    private NodeCanvas.Framework.Blackboard m_blackboard;

    /// <summary>
    /// CreateEncounter writes this before checking for a prefab, so the phase advances even when no
    /// encounter runs.
    /// </summary>
    private PhaseType m_phase;
    private StatusType m_status = StatusType.InProgress;

    //----------------------------------------------------------
    public abstract System.Type OutcomeType { get; }

    public abstract System.Type OutputType { get; }

    /// <summary>
    /// A bespoke outcome. When it resolves to a prefab, GetOutcome uses it and ignores the success
    /// pool entirely.
    /// </summary>
    [SerializeField]
    [UnityEngine.HideInInspector]
    private TrialOutcomeLink m_successOutcomeLink = new TrialOutcomeLink();

    /// <summary>
    /// Candidate success prefabs for GetOutcome. Validate and GetTaskHolders also read this list.
    /// </summary>
    [SerializeField]
    private List<TrialOutcomeLink> m_successOutcomePrefabPool = new List<TrialOutcomeLink>();

    [SerializeField]
    [UnityEngine.HideInInspector]
    private TrialOutcomeLink m_failureOutcomeLink = new TrialOutcomeLink();

    /// <summary>
    /// Failure counterpart of the success pool, with the same roles in GetOutcome, Validate and
    /// GetTaskHolders.
    /// </summary>
    [SerializeField]
    private List<TrialOutcomeLink> m_failureOutcomePrefabPool = new List<TrialOutcomeLink>();

    /// <summary>
    /// Live instances parented to this transform, created by InitOutcome or LoadTrialOutcome.
    /// Either can stay null when no prefab was found, and IsInitialised needs both to be set.
    /// </summary>
    private TrialOutcome m_successOutcome;
    private TrialOutcome m_failureOutcome;

    //----------------------------------------------------------
    [SerializeField]
    [IncludeParseVariables]
    [HideInInspector]
    private ObjectiveChannel.Objective m_objective = new ObjectiveChannel.Objective();
    /// <summary>
    /// Stays null until InitObjective builds it. InitObjective resets it to null when the objective
    /// has no text key.
    /// </summary>
    private ObjectiveChannel m_objectiveChannel;

    /// <summary>
    /// Init clamps this to 0..MaxDifficulty, but Load takes the saved value as it is.
    /// </summary>
    private int m_difficulty;

    //----------------------------------------------------------
    public delegate void StatusTypeDelegate(Trial a_trial, StatusType a_statusType);
    /// <summary>
    /// Invoked synchronously by SetStatus, after m_status and the objective state are updated and
    /// before the status event is triggered.
    /// </summary>
    public StatusTypeDelegate OnStatusSet;

    public delegate void ObjectiveChannelDelegate(Trial a_trial, ObjectiveChannel a_objectiveChannel);
    /// <summary>
    /// Raised only when InitObjective actually builds a new channel.
    /// </summary>
    public ObjectiveChannelDelegate OnObjectiveChannelInit;

    //----------------------------------------------------------
    public PhaseType Phase { get { return m_phase; } }
    public StatusType Status { get { return m_status; } }
    public NodeCanvas.Framework.Blackboard Blackboard { get { return m_blackboard; } }
    /// <summary>
    /// Resolved on every read through the shared load state, so its value depends on
    /// StartEncounterLoad having run and the load having finished.
    /// </summary>
    public Encounter EncounterPrefab { get { return Encounter.ResolveEncounterPrefab(m_encounterPrefab, m_encounterLoad, this); } }

    public ObjectiveChannel.Objective Objective { get { return m_objective; } }
    public ObjectiveChannel ObjectiveChannel { get { return m_objectiveChannel; } }

    public int Difficulty { get { return m_difficulty; } }

    /// <summary>
    /// Both outcome instances must exist. A trial whose pools yield no prefab for one side never
    /// reports initialised.
    /// </summary>
    public bool IsInitialised { get { return SuccessOutcome != null && FailureOutcome != null; } }

    /// <summary>
    /// Load state shared by StartEncounterLoad, WaitForEncounterLoad and EncounterPrefab.
    /// </summary>
    private Encounter.PrefabLoad m_encounterLoad = new Encounter.PrefabLoad();
    /// <summary>
    /// Init clears this at its start. This class fills it nowhere itself and only exposes it
    /// through the property.
    /// </summary>
    private List<Card> m_dealerCardPrefabs = new List<Card>();
    public List<Card> DealerCardPrefabs { get { return m_dealerCardPrefabs; } }

    private List<Card> m_optionalDealerCardPrefabs = new List<Card>();
    public List<Card> OptionalDealerCardPrefabs { get { return m_optionalDealerCardPrefabs; } }

    public List<TrialOutcomeLink> SuccessOutcomePrefabPool { get { return m_successOutcomePrefabPool; } }
    public List<TrialOutcomeLink> FailureOutcomePrefabPool { get { return m_failureOutcomePrefabPool; } }

    public TrialOutcome SuccessOutcome { get { return m_successOutcome; } }
    public TrialOutcome FailureOutcome { get { return m_failureOutcome; } }

    private List<Keyword> m_preferredRewardKeywords = new List<Keyword>();
    public List<Keyword> PreferredRewardKeywords { get { return m_preferredRewardKeywords; } }

    private List<Keyword> m_preferredPenaltyKeywords = new List<Keyword>();
    public List<Keyword> PreferredPenaltyKeywords { get { return m_preferredPenaltyKeywords; } }

    /// <summary>
    /// Live dealer cards created by CreateDealerCard or relinked by Load. Each one is subscribed to
    /// OnDestroyed so it leaves this list when destroyed. OnResolveComplete empties the list, and
    /// Save writes the instance ids of its cards.
    /// </summary>
    private List<Card> m_dealerCardInstances = new List<Card>();
    public List<Card> DealerCardInstances { get { return m_dealerCardInstances; } }

    private BossStringData m_bossStrings = new BossStringData();
    public BossStringData BossStrings { get { return m_bossStrings; } }

    /// <summary>
    /// Localisation keys for the boss name and description, carried through TrialData by key only.
    /// </summary>
    [Serializable]
    public class BossStringData
    {
        public StringLink ShortName = new StringLink();
        public StringLink LongName = new StringLink();
        public StringLink Description = new StringLink();

        public void Save(TrialData a_trialData)
        {
            // A null link is written as an empty key, so Save never fails on an unset link.
            a_trialData.BossNameShortKey = ShortName == null ? string.Empty : ShortName.Key;
            a_trialData.BossNameLongKey = LongName == null ? string.Empty : LongName.Key;
            a_trialData.BossDescKey = Description == null ? string.Empty : Description.Key;
        }

        public void Load(TrialData a_trialData)
        {
            // SetKey is called on each link directly, so these links must be non-null; the field
            // initialisers make sure they are.
            ShortName.SetKey(a_trialData.BossNameShortKey);
            LongName.SetKey(a_trialData.BossNameLongKey);
            Description.SetKey(a_trialData.BossDescKey);
        }
    }

    /// <summary>
    /// Only a final status selects an outcome. InProgress falls through to null.
    /// </summary>
    public TrialOutcome Outcome
    {
        get
        {
            switch (m_status)
            {
                case StatusType.Success: { return SuccessOutcome; } break;
                case StatusType.Failure: { return FailureOutcome; } break;
            }

            return null;
        }
    }

    /// <summary>
    /// Checks the player's current adventure card first. If the player or card is missing, it takes
    /// the last entry in the challenge's completed adventures. For example, with three completed
    /// entries it reads index 2. It returns 0 when neither source has data.
    /// </summary>
    public static int LastAdventureOptionsTrialsSuccessCount
    {
        get
        {
            Player player = Player.Instance;
            if (player != null)
            {
                AdventureCard adventureCard = player.TrialsData.AdventureCard;
                if (adventureCard != null)
                {
                    return adventureCard.Adventure.TrackingData.CompletedOptionalTrialsCount;
                }
            }

            Challenge challenge = Challenge.Instance;
            if (challenge != null)
            {
                List<AdventureTrackingData> completedAdventures = challenge.AdventuresTrackingData.CompletedAdventures;
                if (completedAdventures.Count > 0)
                {
                    return completedAdventures[completedAdventures.Count - 1].CompletedOptionalTrialsCount;
                }
            }

            return 0;
        }
    }

    //----------------------------------------------------------
    void OnEnable()
    {
        // Rebinds blackboard fields each time the component is enabled, so that the variables
        // match the current field values.
        UpdateBBFields();
    }

    /// <summary>
    /// Missing outcomes are saved as null. Dealer cards are stored as instance ids in list order,
    /// and Load resolves them back to live cards.
    /// </summary>
    public TrialData Save()
    {
        TrialData trialData = new TrialData();
        trialData.SuccessOutcomeData = SuccessOutcome == null ? null : SuccessOutcome.Save();
        trialData.FailureOutcomeData = FailureOutcome == null ? null : FailureOutcome.Save();
        trialData.Difficulty = Difficulty;
        trialData.DealerCards = new List<string>();
        for (int i = 0, iEnd = m_dealerCardInstances.Count; i < iEnd; ++i)
        {
            trialData.DealerCards.Add(m_dealerCardInstances[i].CardData.InstanceId);
        }

        m_bossStrings.Save(trialData);
        return trialData;
    }

    /// <summary>
    /// Null data is ignored. Dealer card ids that no longer resolve to a live card are skipped. The
    /// dealer cards found are appended to the list without clearing it, and each one is
    /// resubscribed to OnDestroyed.
    /// </summary>
    public void Load(TrialData a_trialData)
    {
        if (a_trialData != null)
        {
            m_successOutcome = LoadTrialOutcome(a_trialData.SuccessOutcomeData);
            m_failureOutcome = LoadTrialOutcome(a_trialData.FailureOutcomeData);
            m_difficulty = a_trialData.Difficulty;
            for (int i = 0; i < a_trialData.DealerCards.Count; i++)
            {
                Card dealerCard = Card.GetCardInstanceByInstanceId(a_trialData.DealerCards[i]);
                if (dealerCard != null)
                {
                    m_dealerCardInstances.Add(dealerCard);
                    dealerCard.OnDestroyed += OnDealerCardDestroyed;
                }
            }

            m_bossStrings.Load(a_trialData);
        }
    }

    /// <summary>
    /// Finds the prefab by its saved id, instantiates it under this transform and restores its
    /// state. Returns null when the data is null or the id is unknown.
    /// </summary>
    private TrialOutcome LoadTrialOutcome(TrialOutcomeData a_data)
    {
        if (a_data != null)
        {
            TrialOutcome prefab = AssetManager.Instance.TrialOutcomes.GetById(a_data.Id);
            if (prefab != null)
            {
                TrialOutcome instance = ObjectUtils.Instantiate(prefab, transform);
                instance.Load(a_data);
                return instance;
            }
        }

        return null;
    }

    /// <summary>
    /// Binds this component's fields first, then those of each TrialContext on the same GameObject,
    /// all to the same blackboard.
    /// </summary>
    public void UpdateBBFields()
    {
        BBParameter.SetBBFields(this, m_blackboard);
        TrialContext[] trialContexts =  GetComponents<TrialContext>();
        foreach (TrialContext context in trialContexts)
        {
            context.UpdateBBFields();
        }
    }

    /// <summary>
    /// Forwards to whichever outcome instances exist and skips the null ones.
    /// </summary>
    public void UpdateTraitBBFields()
    {
        if (SuccessOutcome != null)
        {
            SuccessOutcome.UpdateTraitBBFields();
        }
        if (FailureOutcome != null)
        {
            FailureOutcome.UpdateTraitBBFields();
        }
    }

    /// <summary>
    /// Debug cheats can override any final status. TrialsWinAll is checked first, so it wins when
    /// both are set, and InProgress is never overridden. The steps then run in order: store the
    /// status, sync the objective, raise OnStatusSet, trigger the status event. a_callback runs
    /// only when that event completes and is called without a null check, so callers must pass one.
    /// </summary>
    public void SetStatus(StatusType a_status, Action a_callback)
    {
        if (DebugMenu_Cheats.TrialsWinAll == true)
        {
            if (a_status != StatusType.InProgress)
            {
                a_status = StatusType.Success;
            }
        }
        else if (DebugMenu_Cheats.TrialsFailAll == true)
        {
            if (a_status != StatusType.InProgress)
            {
                a_status = StatusType.Failure;
            }
        }

        m_status = a_status;

        if (Objective != null)
        {
            switch (a_status)
            {
                // Success maps to Complete and Failure to Failed, which keeps the objective
                // display in step with m_status.
                case StatusType.InProgress: { Objective.SetState(ObjectiveChannel.Objective.StateType.InProgress); } break;
                case StatusType.Success: { Objective.SetState(ObjectiveChannel.Objective.StateType.Complete); } break;
                case StatusType.Failure: { Objective.SetState(ObjectiveChannel.Objective.StateType.Failed); } break;
            }
        }

        if (OnStatusSet != null)
        {
            OnStatusSet(this, m_status);
        }

        EventManager.Trigger<CardEventOnTrialStatusSet>(Agent.Make(this), (Agent a) =>
        {
            a_callback();
        });
    }

    public void StartEncounterLoad()
    {
        // Starts the asynchronous prefab load. WaitForEncounterLoad and EncounterPrefab depend on
        // it having been called.
        Encounter.StartPrefabLoad(m_encounterPrefab, m_encounterLoad);
    }

    public void WaitForEncounterLoad(Action a_callback)
    {
        // Runs as a coroutine on this component, and a_callback fires once the shared load state
        // reports the prefab ready.
        StartCoroutine(Encounter.WaitForPrefabLoad(m_encounterLoad, a_callback));
    }

    /// <summary>
    /// Returns null when no prefab is available, and every phase method treats that as a skip. The
    /// instance shares this trial's blackboard and can see the card's strings through a nested
    /// library. Destroying it is left to the phase's completion handler.
    /// </summary>
    Encounter CreateEncounter(TrialCard a_card, PhaseType a_phase)
    {
        m_phase = a_phase;

        Encounter prefab = EncounterPrefab;
        if (prefab == null)
        {
            return null;
        }

        Encounter instance = Instantiate<Encounter>(prefab);
        instance.blackboard = Blackboard;
        instance.StringLibrary.AddNestedLibrary(a_card.StringLibrary);
        return instance;
    }

    IEnumerator BeginAttachedEncounter(TrialCard a_card, Encounter a_encounter, Action a_callback)
    {
        // Holds the encounter back until the current voice line's text delay has passed, so that
        // it does not start over the speech.
        float delayEncounterForVoice = Voice.Instance.CalculateTextDelay();
        if (delayEncounterForVoice > 0f)
        {
            yield return new WaitForSeconds(delayEncounterForVoice);
        }

        // The encounter is attached to the panel before Begin, and a_callback is handed to Begin
        // to run when the encounter finishes.
        CardTableManager.Instance.EncounterPanel.AttachEncounter(a_encounter);
        a_encounter.Begin(a_card, a_callback);
    }

    /// <summary>
    /// Returns the spawner cards from the enemy and friendly containers, detaches the encounter if
    /// one exists and blocks map selection. It then discards every display card except the trial
    /// card itself. a_callback runs from the discard queue callback, so it fires only after the
    /// discard batch is processed. The encounter is not destroyed here.
    /// </summary>
    void EndAttachedEncounter(TrialCard a_card, Encounter a_encounter, Action<TrialCard, Encounter> a_callback)
    {
        DeckManager.Instance.ReturnSpawnerCards(DeckManager.Instance.EnemyContainer);
        DeckManager.Instance.ReturnSpawnerCards(DeckManager.Instance.FriendlyContainer);

        if (a_encounter != null)
        {
            CardTableManager.Instance.EncounterPanel.DetachEncounter(a_encounter);
        }

        UISelection.BlockSelection(Map.Instance.SelectableGroup);

        CardContainer container = DeckManager.Instance.DisplayContainer;

        List<Card> cards = new List<Card>();
        // Collected into a separate list because discarding changes the container's card list.
        for (int i = 0; i < container.Cards.Count; ++i)
        {
            Card displayCard = container.Cards[i];
            if (displayCard != a_card)
            {
                cards.Add(displayCard);
            }
        }

        CardBatchDeal.Data data = new CardBatchDeal.Data()
        {
            Cards = cards,
            QueueCallback = (CardBatchDeal.Data d) =>
            {
                a_callback(a_card, a_encounter);
            }
        };

        Card.Discard(data);
    }

    public void Init(TrialCard a_card, int a_difficulty, Action<Trial, TrialCard> a_callback)
    {
        // Each Init starts the trial fresh: InProgress status and objective, empty dealer prefab
        // lists, and a clamped difficulty.
        m_status = StatusType.InProgress;

        if (Objective != null)
        {
            Objective.SetState(ObjectiveChannel.Objective.StateType.InProgress);
        }

        m_dealerCardPrefabs.Clear();
        m_optionalDealerCardPrefabs.Clear();

        // For example, 12 clamps to 9 and -1 clamps to 0.
        m_difficulty = Mathf.Clamp(a_difficulty, 0, MaxDifficulty);

        // The Init encounter runs unattached. Both outcomes are chosen only after its behaviour
        // completes, so anything it changes on this trial is in place before GetOutcome runs.
        Encounter encounter = CreateEncounter(a_card, PhaseType.Init);
        if (encounter != null)
        {
            encounter.RunBehaviour(a_card,
                () =>
                {
                    InitSuccessOutcome(a_card, encounter, a_callback);
                });
        }
        else
        {
            InitSuccessOutcome(a_card, null, a_callback);
        }
    }

    /// <summary>
    /// Success selection uses the reward keywords as preferences. Its completion chains straight
    /// into the failure selection.
    /// </summary>
    void InitSuccessOutcome(TrialCard a_card, Encounter a_encounter, Action<Trial, TrialCard> a_callback)
    {
        TrialOutcomeGetterData getterData = new TrialOutcomeGetterData()
        {
            Type = TrialOutcome.OutcomeType.Success,
            PrefabPool = SuccessOutcomePrefabPool,
            PreferredKeywords = PreferredRewardKeywords
        };

        m_successOutcome = InitOutcome(a_card, m_successOutcomeLink, getterData,
            () =>
            {
                InitFailOutcome(a_card, a_encounter, a_callback);
            });
    }

    /// <summary>
    /// Failure selection uses the penalty keywords. Its completion runs OnInitComplete, which
    /// destroys the Init encounter and reports back.
    /// </summary>
    void InitFailOutcome(TrialCard a_card, Encounter a_encounter, Action<Trial, TrialCard> a_callback)
    {
        TrialOutcomeGetterData getterData = new TrialOutcomeGetterData()
        {
            Type = TrialOutcome.OutcomeType.Failure,
            PrefabPool = FailureOutcomePrefabPool,
            PreferredKeywords = PreferredPenaltyKeywords
        };

        m_failureOutcome = InitOutcome(a_card, m_failureOutcomeLink, getterData,
            () =>
            {
                OnInitComplete(a_card, a_encounter, a_callback);
            });
    }

    /// <summary>
    /// When no prefab is found, the chain continues at once with a null result. Otherwise the new
    /// instance's Init receives a_callback and decides when the chain continues.
    /// </summary>
    TrialOutcome InitOutcome(TrialCard a_card, TrialOutcomeLink a_outcomePrefabLink, TrialOutcomeGetterData a_getterData, Action a_callback)
    {
        TrialOutcome instance = null;
        TrialOutcome prefab = GetOutcome(a_outcomePrefabLink, a_getterData);
        if (prefab != null)
        {
            instance = ObjectUtils.Instantiate(prefab, transform);
            instance.Init(a_card, Difficulty, a_callback);
        }
        else if (a_callback != null)
        {
            a_callback();
        }

        return instance;
    }

    void OnInitComplete(TrialCard a_card, Encounter a_encounter, Action<Trial, TrialCard> a_callback)
    {
        // Destroy the encounter.
        if (a_encounter != null)
        {
            Destroy(a_encounter.gameObject);
        }

        if (a_callback != null)
        {
            a_callback(this, a_card);
        }
    }

    public void StartTrial(TrialCard a_card, bool a_attach, Action<Trial, TrialCard> a_callback)
    {
        // The channel is built on the first start. Later starts rewind it to index 0, which undoes
        // the -1 that OnResolveComplete sets.
        if (ObjectiveChannel == null)
        {
            InitObjective();
        }
        else
        {
            ObjectiveChannel.SetIndex(0);
        }

        Encounter encounter = CreateEncounter(a_card, PhaseType.Start);

        // Attached runs show the encounter on the panel and discard the display cards afterwards.
        // Unattached runs only execute the encounter's behaviour.
        if (a_attach)
        {
            if (encounter != null)
            {
                StartCoroutine(BeginAttachedEncounter(a_card, encounter,
                    () =>
                    {
                        OnStartTrialAttachedComplete(a_card, encounter, a_callback);
                    }));
            }
            else
            {
                OnStartTrialAttachedComplete(a_card, null, a_callback);
            }
        }
        else
        {
            if (encounter != null)
            {
                encounter.RunBehaviour(a_card,
                    () =>
                    {
                        OnStartTrialComplete(a_card, encounter, a_callback);
                    });
            }
            else
            {
                OnStartTrialComplete(a_card, null, a_callback);
            }
        }
    }

    void OnStartTrialAttachedComplete(TrialCard a_card, Encounter a_encounter, Action<Trial, TrialCard> a_callback)
    {
        // Adds the display discard step before the shared completion handler of the unattached
        // path.
        EndAttachedEncounter(a_card, a_encounter,
            (c, e) =>
            {
                OnStartTrialComplete(c, e, a_callback);
            });
    }

    void OnStartTrialComplete(TrialCard a_card, Encounter a_encounter, Action<Trial, TrialCard> a_callback)
    {
        // Destroy the encounter.
        if (a_encounter != null)
        {
            Destroy(a_encounter.gameObject);
        }

        // Called without a null check, unlike the Init and UpdateProgress completions, so
        // StartTrial needs a non-null callback.
        a_callback(this, a_card);
    }

    /// <summary>
    /// Always takes the attached path, and it always ends with the display discard, even when no
    /// encounter prefab exists.
    /// </summary>
    public void Resolve(TrialCard a_card, Action<Trial, TrialCard> a_callback)
    {
        Encounter encounter = CreateEncounter(a_card, PhaseType.Resolve);

        if (encounter != null)
        {
            StartCoroutine(BeginAttachedEncounter(a_card, encounter,
                () =>
                {
                    Resolve_Detach(a_card, encounter, a_callback);
                }));
        }
        else
        {
            Resolve_Detach(a_card, null, a_callback);
        }
    }

    void Resolve_Detach(TrialCard a_card, Encounter a_encounter, Action<Trial, TrialCard> a_callback)
    {
        EndAttachedEncounter(a_card, a_encounter,
            (c, e) =>
            {
                OnResolveComplete(c, e, a_callback);
            });
    }

    void OnResolveComplete(TrialCard a_card, Encounter a_encounter, Action<Trial, TrialCard> a_callback)
    {
        // Clean up spawned encounter cards.
        for (int i = m_dealerCardInstances.Count - 1; i >= 0; --i)
        {
            OnDealerCardDestroyed(m_dealerCardInstances[i]);
        }

        if (ObjectiveChannel != null)
        {
            // Index -1 clears the active objective after resolution, and StartTrial restores it to
            // 0.
            ObjectiveChannel.SetIndex(-1);
        }

        // Destroy the encounter.
        if (a_encounter != null)
        {
            Destroy(a_encounter.gameObject);
        }

        // Like StartTrial, this calls a_callback without a null check.
        a_callback(this, a_card);
    }

    public void UpdateProgress(TrialCard a_card, Action<Trial, TrialCard> a_callback)
    {
        // Same attached flow as Resolve, but leaves the dealer cards and the objective channel
        // untouched.
        Encounter encounter = CreateEncounter(a_card, PhaseType.UpdateProgress);

        if (encounter != null)
        {
            StartCoroutine(BeginAttachedEncounter(a_card, encounter,
                () =>
                {
                    UpdateProgress_Detach(a_card, encounter, a_callback);
                }));
        }
        else
        {
            UpdateProgress_Detach(a_card, null, a_callback);
        }
    }

    void UpdateProgress_Detach(TrialCard a_card, Encounter a_encounter, Action<Trial, TrialCard> a_callback)
    {
        EndAttachedEncounter(a_card, a_encounter,
            (c, e) =>
            {
                OnUpdateProgressComplete(c, e, a_callback);
            });
    }

    void OnUpdateProgressComplete(TrialCard a_card, Encounter a_encounter, Action<Trial, TrialCard> a_callback)
    {
        // Destroy the encounter.
        if (a_encounter != null)
        {
            Destroy(a_encounter.gameObject);
        }

        // This completion checks a_callback for null, unlike the Resolve and StartTrial
        // completions.
        if (a_callback != null)
        {
            a_callback(this, a_card);
        }
    }

    /// <summary>
    /// Uses Unity's object truth test, so a destroyed outcome counts as absent and goes straight to
    /// the callback with null. Only successes award score. The category is AdventureQuestSuccess
    /// when this GameObject also carries an Adventure, and EncounterSucceed otherwise.
    /// </summary>
    public void ExecuteOutcome(TrialCard a_trialCard, Action<TrialOutcome> a_callback)
    {
        TrialOutcome outcome = Outcome;
        if (outcome)
        {
            if (outcome.Type == TrialOutcome.OutcomeType.Success)
            {
                Adventure adventure = GetComponent<Adventure>();
                ScoreCategoryEnum category = adventure != null ? ScoreCategoryEnum.AdventureQuestSuccess : ScoreCategoryEnum.EncounterSucceed;
                Player.Instance.AddScore(category, a_trialCard.CardData.Id, a_trialCard.ScoreValue, true, this,
                    () =>
                    {
                        OnOutcomeComplete_ScoreApplied(a_trialCard, outcome, a_callback);
                    });
            }
            else
            {
                OnOutcomeComplete_ScoreApplied(a_trialCard, outcome, a_callback);
            }
        }
        else
        {
            OnOutcomeComplete_Callback(null, a_callback);
        }
    }

    void OnOutcomeComplete_ScoreApplied(TrialCard a_trialCard, TrialOutcome a_outcome, Action<TrialOutcome> a_callback)
    {
        // Analytics and ApplyOutcomeInput run before the outcome resolves, so a subclass can
        // prepare the outcome's inputs first.
        Analytics.PostTrialComplete(a_trialCard, a_outcome.Type);

        ApplyOutcomeInput(a_outcome);

        a_outcome.Resolve(a_trialCard, (o) =>
        {
            OnOutcomeComplete_Event(o, a_callback);
        });
    }

    /// <summary>
    /// Hook for subclasses. The base does nothing.
    /// </summary>
    protected virtual void ApplyOutcomeInput(TrialOutcome a_outcome)
    {
    }

    void OnOutcomeComplete_Event(TrialOutcome a_outcome, Action<TrialOutcome> a_callback)
    {
        // The executed-outcome event completes before the caller is notified.
        EventManager.Trigger<CardEventOnTrialOutcomeExecuted>(Agent.Make(this), (Agent a) =>
        {
            OnOutcomeComplete_Callback(a_outcome, a_callback);
        });
    }

    void OnOutcomeComplete_Callback(TrialOutcome a_outcome, Action<TrialOutcome> a_callback)
    {
        // The callback runs before the Destroy call. Unity defers destruction to the end of the
        // frame, so the callback can still read the outcome.
        if (a_callback != null)
        {
            a_callback(a_outcome);
        }

        // Destroy the outcome-executer.
        if (a_outcome != null)
        {
            Destroy(a_outcome.gameObject);
        }
    }

    private TrialOutcome GetOutcome(TrialOutcomeLink a_prefabLink, TrialOutcomeGetterData a_getterData)
    {
        // The whole selection trace is built into one string and logged once at the end.
        string logDebug = string.Format("Getting TrialOutcome for {0}", gameObject.name);

        TrialOutcome prefab = null;

        // A bespoke link that resolves always wins, and no random choice is made.
        TrialOutcome bespokeOutcome = a_prefabLink != null ? a_prefabLink.Resolve() : null;
        if (bespokeOutcome != null)
        {
            logDebug += "\nUsing bespoke outcome: " + bespokeOutcome.gameObject.name;
            prefab = bespokeOutcome;
        }
        else
        {
            List<TrialOutcome> possibleOutcomes = new List<TrialOutcome>();
            List<TrialOutcome> preferredOutcomes = new List<TrialOutcome>();

            // Pool entries are filtered by outcome type, compatibility with this trial and
            // preferred keywords. Null resolutions are logged and then dropped.
            if (a_getterData.PrefabPool.Count > 0)
            {
                logDebug += "\nPrefab pool contains:";
                for (int i = 0; i < a_getterData.PrefabPool.Count; ++i)
                {
                    TrialOutcome outcome = a_getterData.PrefabPool[i].Resolve();
                    logDebug += "\n    -" + (outcome != null ? outcome.gameObject.name : "null");

                    ValidateOutcome(outcome, a_getterData.Type, a_getterData.PreferredKeywords, possibleOutcomes, preferredOutcomes);
                }
                logDebug += "\n";
            }

            // Universal assets are a fallback only when the pool yields no valid candidate,
            // including when the pool is empty.
            if (possibleOutcomes.Count == 0)
            {
                logDebug += "\nChecking universal assets:";
                foreach (TrialOutcome candidateOutcome in AssetManager.Instance.TrialOutcomes.Assets)
                {
                    if (candidateOutcome.Universal == true)
                    {
                        logDebug += "\n    -" + candidateOutcome.gameObject.name;
                        ValidateOutcome(candidateOutcome, a_getterData.Type, a_getterData.PreferredKeywords, possibleOutcomes, preferredOutcomes);
                    }
                }
                logDebug += "\n";
            }

            logDebug += string.Format("\nFound {0} possible outcomes", possibleOutcomes.Count);
            for (int i = 0; i < possibleOutcomes.Count; ++i)
            {
                TrialOutcome outcome = possibleOutcomes[i];
                logDebug += "\n    -" + possibleOutcomes[i].gameObject.name;

                if (preferredOutcomes.Contains(outcome))
                {
                    logDebug += " (Preferred)";
                }
            }
            logDebug += "\n";

            // The preferred subset takes priority. For example, with three valid candidates of
            // which one shares a preferred keyword, that one is always chosen; with none
            // preferred, each of the three has a one-in-three chance.
            if (preferredOutcomes.Count > 0)
            {
                int randomIx = UnityEngine.Random.Range(0, preferredOutcomes.Count);
                prefab = preferredOutcomes[randomIx];
                logDebug += "\nUsing Preferred Outcome: " + prefab.gameObject.name + "\n";
            }
            else if (possibleOutcomes.Count > 0)
            {
                int randomIx = UnityEngine.Random.Range(0, possibleOutcomes.Count);
                prefab = possibleOutcomes[randomIx];
                logDebug += "\nUsing Outcome: " + prefab.gameObject.name + "\n";
            }
        }

        if (prefab == null)
        {
            logDebug += "\nNo outcome found\n";
        }

        Debug.Log(logDebug);
        return prefab;
    }

    private void ValidateOutcome(TrialOutcome a_trialOutcome, TrialOutcome.OutcomeType a_type, List<Keyword> a_preferredKeywords, List<TrialOutcome> a_possibleOutcomes, List<TrialOutcome> a_preferredOutcomes)
    {
        // Candidates must be non-null, match the requested type and pass TrialOutcome.IsCompatible
        // with this trial. Preferred outcomes are always a subset of the possible ones.
        if (a_trialOutcome != null && a_trialOutcome.Type == a_type && TrialOutcome.IsCompatible(this, a_trialOutcome))
        {
            a_possibleOutcomes.Add(a_trialOutcome);

            if (IsPreferredOutcome(a_trialOutcome, a_preferredKeywords))
            {
                a_preferredOutcomes.Add(a_trialOutcome);
            }
        }
    }

    private bool IsPreferredOutcome(TrialOutcome a_trialOutcome, List<Keyword> a_preferredKeywords)
    {
        // True if the outcome shares at least one keyword with the preferences. An empty
        // preference list always gives false.
        for (int k = 0; k < a_preferredKeywords.Count; ++k)
        {
            Keyword preferredKeyword = a_preferredKeywords[k];
            foreach (Keyword playerKeyword in a_trialOutcome.Keywords)
            {
                if (playerKeyword == preferredKeyword)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public void SetSuccessOutcomeLink(TrialOutcomeLink a_trialOutcomeLink)
    {
        SetTrialOutcomeLink(m_successOutcomeLink, a_trialOutcomeLink);
    }

    public void SetFailureOutcomeLink(TrialOutcomeLink a_trialOutcomeLink)
    {
        SetTrialOutcomeLink(m_failureOutcomeLink, a_trialOutcomeLink);
    }

    private void SetTrialOutcomeLink(TrialOutcomeLink a_trialOutcomeLink, TrialOutcomeLink a_to)
    {
        // Copies the resolved prefab into the existing serialized link instead of replacing the
        // link reference. a_to must be non-null.
        a_trialOutcomeLink.Set(a_to.Resolve());
    }

    public void OnEquipped(PlayerTrials.EquipData a_equipData)
    {
        // Builds the objective channel at equip time only when the equip data asks for it.
        // Otherwise StartTrial builds it.
        if (a_equipData.InitObjective)
        {
            InitObjective();
        }
    }

    public void InitObjective()
    {
        // A channel is built only when the objective has a text key and this GameObject's Card has
        // at least one trait. With a key but no trait, any existing channel is kept unchanged.
        if (m_objective.SingleText.HasKey)
        {
            Card card = GetComponent<Card>();
            Card.CardTrait cardTrait = card.CardTraits.FirstOrDefault();
            if (cardTrait != null)
            {
                m_objectiveChannel = new ObjectiveChannel();
                // The serialized objective goes into slot 0 and that slot is made active. Strings
                // come from this GameObject's StringLibrary.
                m_objectiveChannel.Objectives[0] = m_objective;
                m_objectiveChannel.StringLibrary = GetComponent<StringLibrary>();
                m_objectiveChannel.SetIndex(0);

                if (OnObjectiveChannelInit != null)
                {
                    OnObjectiveChannelInit(this, m_objectiveChannel);
                }
            }
        }
        else
        {
            m_objectiveChannel = null;
        }
    }

    public Card CreateDealerCard(Card a_cardPrefab, CardContainer a_container)
    {
        // The card is marked as a dealer card and sorted with the "adventure_dealer" group. It is
        // tracked so that Save, Load and OnResolveComplete can find it.
        Card card = Card.Create(a_cardPrefab, a_container, true, null);
        card.SetMark(CardManager.Instance.DealerCardMark);

        CardSortMethodEvenlyDistribute sortMethod = card.gameObject.AddComponent<CardSortMethodEvenlyDistribute>();
        sortMethod.Set("adventure_dealer", true);

        m_dealerCardInstances.Add(card);
        card.OnDestroyed += OnDealerCardDestroyed;

        return card;
    }

    private void OnDealerCardDestroyed(Card a_card)
    {
        // Unsubscribing first stops a second call for the same card from reaching this handler
        // again.
        a_card.OnDestroyed -= OnDealerCardDestroyed;
        m_dealerCardInstances.Remove(a_card);
    }

    //----------------------------------------------------------
    public IEnumerable<Keyword> Keywords { get { return Enumerable.Empty<Keyword>(); } }
    /// <summary>
    /// A trial contributes no keywords and no nested validatables of its own.
    /// </summary>
    public IEnumerable<IValidatable> Validatables { get { return Enumerable.Empty<IValidatable>(); } }

    public void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback)
    {
        // A pool is checked only when no bespoke link resolves, because a resolved link makes the
        // pool irrelevant in GetOutcome.
        TrialOutcome successOutcome = m_successOutcomeLink.Resolve();
        if (successOutcome == null)
        {
            ValidateOutcomePool(SuccessOutcomePrefabPool, "Success", a_context, a_failCallback);
        }

        TrialOutcome failureOutcome = m_failureOutcomeLink.Resolve();
        if (failureOutcome == null)
        {
            ValidateOutcomePool(FailureOutcomePrefabPool, "Failure", a_context, a_failCallback);
        }
    }

    public static void ValidateOutcomePool(List<TrialOutcomeLink> a_outcomePool, string a_label, UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback)
    {
        // An empty pool passes without error. Otherwise every difficulty from 0 to MaxDifficulty
        // must be covered by some non-null outcome's inclusive Min..Max range. For example, ranges
        // 0-3 and 5-9 report "{ 4 }". A range with Min greater than Max covers nothing.
        if (a_outcomePool.Count > 0)
        {
            List<int> trialDifficulties = new List<int>();

            for (int p = 0; p < a_outcomePool.Count; ++p)
            {
                TrialOutcome outcome = a_outcomePool[p].Resolve();
                if (outcome != null)
                {
                    if (outcome.MinDifficulty == outcome.MaxDifficulty)
                    {
                        trialDifficulties.Add(outcome.MinDifficulty);
                    }
                    else
                    {
                        for (int d = outcome.MinDifficulty; d <= outcome.MaxDifficulty; ++d)
                        {
                            trialDifficulties.Add(d);
                        }
                    }
                }
            }

            List<int> unhandledDifficulties = new List<int>();

            for (int d = 0; d <= MaxDifficulty; ++d)
            {
                if (!trialDifficulties.Contains(d) && !unhandledDifficulties.Contains(d))
                {
                    unhandledDifficulties.Add(d);
                }
            }

            if (unhandledDifficulties.Count > 0)
            {
                unhandledDifficulties.Sort();
                string diffString = " {";
                for (int u = 0; u < unhandledDifficulties.Count; ++u)
                {
                    diffString += " " + unhandledDifficulties[u];
                }
                diffString += " }";

                string error = string.Format("Trial has unhandled {0} outcome difficulties {1}", a_label, diffString);
                a_failCallback(a_context, error);
            }
        }
    }

    //----------------------------------------------------------
    public IEnumerable<ITaskHolder> GetTaskHolders()
    {
        // Yields the resolved success pool prefabs and then the failure pool prefabs, skipping
        // unresolved links. The bespoke links are not included.
        for (int i = 0; i < m_successOutcomePrefabPool.Count; ++i)
        {
            TrialOutcome outcomePrefab = m_successOutcomePrefabPool[i].Resolve();
            if (outcomePrefab != null)
            {
                yield return (ITaskHolder)outcomePrefab;
            }
        }

        for (int i = 0; i < m_failureOutcomePrefabPool.Count; ++i)
        {
            TrialOutcome outcomePrefab = m_failureOutcomePrefabPool[i].Resolve();
            if (outcomePrefab != null)
            {
                yield return (ITaskHolder)outcomePrefab;
            }
        }
    }

    public IEnumerable<ITaskHolderProxy> GetTaskHolderProxies()
    {
        // A trial exposes no nested task holder proxies.
        yield break;
    }

    //----------------------------------------------------------
    public IStatModSource StatModSource { get { return this; } }
    //----------------------------------------------------------

    public class TrialOutcomeGetterData
    {
        /// <summary>
        /// Bundles what GetOutcome needs for one side: the required outcome type, the candidate
        /// pool and the keywords that mark a candidate as preferred.
        /// </summary>
        public TrialOutcome.OutcomeType Type;
        public List<TrialOutcomeLink> PrefabPool;
        public List<Keyword> PreferredKeywords;
    }
}
