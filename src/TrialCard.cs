/*
 * Card that carries a Trial. Activating it loads the trial's encounter and equips the card into
 * the player's trial deck. The start and resolve flows deal the card to a container, wait for the
 * encounter load, run the trial phase, then move the card on and call the caller's callback. The
 * resolve and progress flows subscribe to the trial's status changes to play outcome stings and
 * unsubscribe on completion. The card is its own NodeCanvas task system for an optional campfire
 * power condition rebuilt from JSON, and nested sequencables let a sequencer run the start or
 * resolve flows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fentera.Data;
using ParadoxNotion.Serialization;
using NodeCanvas.Framework;
using ParadoxNotion;

public class TrialCard : Card, IEncounterSource, IEquippableCard, ITaskHolder, ITaskSystem
{
    /// <summary>
    /// The run, save, load and activate methods use this without a null check, while the
    /// enumerators, UpdateTraitBBFields and Validate allow it to be null.
    /// </summary>
    [SerializeField]
    private Trial m_trial = null;
    [SerializeField] private CardData m_cardData = null;

    /// <summary>
    /// Effect played when a start or resolve phase begins; when empty, neither it nor the stop
    /// effect is triggered.
    /// </summary>
    [SerializeField]
    private string m_musicTrigger = null;

    [SerializeField] private CompanionType m_companionType;

    [SerializeField]
    [AssetBundleLink(typeof(Encounter), "encounters", true)]
    private string m_campfirePowerEncounterPrefabLink = null;

    /// <summary>
    /// Optional condition for the campfire power; when null, only the encounter link decides
    /// CanUseCampfirePower.
    /// </summary>
    [SerializeField]
    private ConditionTask m_campfirePowerConditionTask = null;

    /// <summary>
    /// JSON form of the condition task, read back into m_campfirePowerConditionTask by
    /// OnAfterDeserialize.
    /// </summary>
    [SerializeField, HideInInspector]
    private string m_campfirePowerConditionTaskString = null;

    public delegate void TrialCardDelegate(TrialCard a_trialCard);
    /// <summary>
    /// Raised at the end of the resolve and progress-update flows, before the caller's callback.
    /// </summary>
    public TrialCardDelegate OnTrialProgressUpdated = null;

    private Encounter.PrefabLoad m_encounterPrefabLoad = new Encounter.PrefabLoad();


    public Trial Trial
    {
        get
        {
            return m_trial;
        }
    }

    public CompanionType CompanionType
    {
        get
        {
            return m_companionType;
        }
    }

    /// <summary>
    /// Sting effect names, virtual so subclasses can supply their own; TriggerOutcomeSting chooses
    /// between the success and failure ones.
    /// </summary>
    protected virtual string StartSting { get { return "sting_trial_start"; } }
    protected virtual string ResolveSting { get { return "sting_trial_resolve"; } }
    protected virtual string SuccessSting { get { return "sting_trial_success"; } }
    protected virtual string FailureSting { get { return "sting_trial_failure"; } }

    public override CardData CardData { get { return m_cardData; } protected set { m_cardData = value; } }
    public override CardType CardType { get { return global::CardType.Trial; } }
    public override IStringLibraryReader CardTypeString { get { return GlobalStrings.Instance.Trial; } }

    public override bool AlwaysSeen { get { return false; } }


    public string CampfirePowerEncounterPrefabLink { get { return m_campfirePowerEncounterPrefabLink; } }
    public ConditionTask CampfirePowerConditionTask { get { return m_campfirePowerConditionTask; } set { m_campfirePowerConditionTask = value; } }

    /// <summary>
    /// Resolved through Encounter.ResolveEncounterPrefab on each read, sharing
    /// m_encounterPrefabLoad between reads.
    /// </summary>
    public Encounter CampfirePowerEncounterPrefab { get { return Encounter.ResolveEncounterPrefab(CampfirePowerEncounterPrefabLink, m_encounterPrefabLoad, this); } }

    /// <summary>
    /// True only when an encounter link is set and the optional condition passes, checked with this
    /// card as agent and its own blackboard.
    /// </summary>
    public bool CanUseCampfirePower
    {
        get
        {
            if (AssetBundleLinkAttribute.IsNull(CampfirePowerEncounterPrefabLink))
                return false;
            if (m_campfirePowerConditionTask != null && !m_campfirePowerConditionTask.CheckCondition(agent, blackboard, nestedBlackboards))
                return false;

            return true;
        }
    }

    /// <summary>
    /// Yields up to two traits, one for each outcome the trial has.
    /// </summary>
    public override IEnumerable<CardTrait> ExternalCardTraits
    {
        get
        {
            if (Trial != null)
            {
                if (Trial.SuccessOutcome != null)
                    yield return Trial.SuccessOutcome.CardTrait;
                if (Trial.FailureOutcome != null)
                    yield return Trial.FailureOutcome.CardTrait;
            }
        }
    }

    /// <summary>
    /// Adds this card after the base holders so its campfire condition task is reached.
    /// </summary>
    protected override IEnumerable<ITaskHolder> EnumerateTaskHolders()
    {
        foreach (ITaskHolder t in base.EnumerateTaskHolders())
        {
            yield return t;
        }
        yield return this;
    }

    /// <summary>
    /// Yields the base proxies, then the trial and its encounter prefab, then the campfire
    /// encounter prefab, which is resolved by reading the property.
    /// </summary>
    protected override IEnumerable<ITaskHolderProxy> EnumerateTaskHolderProxies()
    {
        foreach (ITaskHolderProxy t in base.EnumerateTaskHolderProxies())
        {
            yield return t;
        }
        if (Trial != null)
        {
            yield return Trial;

            Encounter encounterPrefab = Trial.EncounterPrefab;
            if (encounterPrefab != null)
                yield return encounterPrefab;
        }

        Encounter campfireEncounterPrefab = CampfirePowerEncounterPrefab;
        if (campfireEncounterPrefab != null)
            yield return campfireEncounterPrefab;
    }

    /// <summary>
    /// Unlike the task holder proxies, only the trial's encounter prefab is added here, not the
    /// campfire one.
    /// </summary>
    protected override IEnumerable<ICardHolderProxy> EnumerateCardHolderProxies()
    {
        foreach (ICardHolderProxy t in base.EnumerateCardHolderProxies())
        {
            yield return t;
        }
        if (Trial != null)
        {
            Encounter encounterPrefab = Trial.EncounterPrefab;
            if (encounterPrefab != null)
                yield return encounterPrefab;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Binds each task in Tasks to this card as its owner system, so the campfire condition
        // evaluates against this card.
        SendTaskOwnerDefaults();
    }

    public override CardData Save()
    {
        // Wraps the base card data; trial state is saved separately through SaveTrial.
        TrialCardData trialCardData = new TrialCardData(base.Save());
        return trialCardData;
    }

    public override void UpdateTraitBBFields()
    {
        base.UpdateTraitBBFields();
        if (m_trial != null)
            m_trial.UpdateTraitBBFields();
    }

    public override void ReleaseFromPlayer(CardContainer a_targetContainer, Action<Card> a_callback)
    {
        // The trial is dealt by itself when we should be releasing the whole set
        if (IsEquipped && a_targetContainer != DeckManager.Instance.PlayerTrialDeck)
        {
            // Adapts the caller's Action<Card> to the Action<TrialCard> that PlayerTrials expects;
            // the card is unequipped toward a_targetContainer.
            Action<TrialCard> inventoryCallback = (TrialCard c) =>
            {
                a_callback(c);
            };
            PlayerTrials.EquipData unequipData = new PlayerTrials.EquipData()
            {
                Card = this,
                TargetContainer = a_targetContainer,
                Callback = inventoryCallback,
            };
            PlayerTrials.Unequip(unequipData);
        }
        else
        {
            base.ReleaseFromPlayer(a_targetContainer, a_callback);
        }
    }

    /// <summary>
    /// An uninitialised trial or an already equipped card ends activation at once; only an
    /// initialised, unequipped card starts loading its encounter and equips.
    /// </summary>
    protected override void OnActivate(Action<Card> a_callback)
    {
        if (!Trial.IsInitialised)
        {
            EndActivate(a_callback);
        }
        else if (!IsEquipped)
        {
            Trial.StartEncounterLoad();
            OnActivate_Equip(a_callback);
        }
        else
        {
            EndActivate(a_callback);
        }
    }

    protected virtual void OnActivate_Equip(Action<Card> a_callback)
    {
        // Activation ends from the equip callback, so it finishes only after PlayerTrials.Equip
        // reports back.
        Action<TrialCard> inventoryCallback = (TrialCard a_card) =>
        {
            EndActivate(a_callback);
        };
        PlayerTrials.EquipData equipData = new PlayerTrials.EquipData()
        {
            Card = this,
            TargetContainer = DeckManager.Instance.PlayerTrialDeck,
            Callback = inventoryCallback,
        };
        PlayerTrials.Equip(equipData);
    }

    public TrialData SaveTrial()
    {
        return Trial.Save();
    }

    public void LoadTrial(TrialData a_trialData)
    {
        Trial.Load(a_trialData);
    }

    /// <summary>
    /// Init runs only once the encounter load is complete and hands a_callback straight to
    /// Trial.Init.
    /// </summary>
    public void RunTrialInit(int a_difficulty, Action<Trial, TrialCard> a_callback)
    {
        Trial.StartEncounterLoad();
        Trial.WaitForEncounterLoad(() =>
        {
            Trial.Init(this, a_difficulty, a_callback);
        });
    }

    /// <summary>
    /// Start flow: begin the encounter load, deal to the encounter container, wait for the load
    /// once the deal callback runs, begin the trial, then return the card to the trial deck and
    /// call a_callback.
    /// </summary>
    public void RunTrialStart(Action a_callback)
    {
        Trial.StartEncounterLoad();
        Deal(new DealData()
        {
            Card = this,
            ToContainer = DeckManager.Instance.EncounterContainer,
            Callback = (Card c, CardContainer cc) =>
            {
                RunTrialStart_Wait(a_callback);
            },
        });
    }

    private void RunTrialStart_Wait(Action a_callback)
    {
        Trial.WaitForEncounterLoad(() =>
        {
            RunTrialStart_Begin(a_callback);
        });
    }

    private void RunTrialStart_Begin(Action a_callback)
    {
        RunTrialStart_OnBegin((Trial t, TrialCard tc) =>
        {
            RunTrialStart_Complete(a_callback);
        });
    }

    /// <summary>
    /// Plays the start sting and music, then starts the trial; a_callback runs when
    /// Trial.StartTrial reports back.
    /// </summary>
    protected virtual void RunTrialStart_OnBegin(Action<Trial, TrialCard> a_callback)
    {
        TriggerSting(StartSting);
        TriggerMusic();
        Trial.StartTrial(this, true, a_callback);
    }

    /// <summary>
    /// The deal back to the trial deck has no callback, so a_callback runs without waiting for that
    /// deal to finish.
    /// </summary>
    protected virtual void RunTrialStart_Complete(Action a_callback)
    {
        TriggerMusicEnd();
        Deal(new DealData()
        {
            Card = this,
            ToContainer = DeckManager.Instance.PlayerTrialDeck
        });
        a_callback();
    }

    /// <summary>
    /// Resolve flow: subscribe to status changes, deal to the display container, wait for the load,
    /// play sting and music, then Trial.Resolve. RunTrialResolve_Complete removes the handler, so
    /// each run adds and removes it once.
    /// </summary>
    public void RunTrialResolve(Action a_callback)
    {
        Trial.OnStatusSet += OnTrialStatusSet;
        Trial.StartEncounterLoad();
        Deal(new DealData()
        {
            Card = this,
            ToContainer = DeckManager.Instance.DisplayContainer,
            Callback = (Card c, CardContainer cc) =>
            {
                RunTrialResolve_Wait(a_callback);
            },
        });
    }

    private void RunTrialResolve_Wait(Action a_callback)
    {
        Trial.WaitForEncounterLoad(() =>
        {
            RunTrialResolve_Begin(a_callback);
        });
    }

    private void RunTrialResolve_Begin(Action a_callback)
    {
        TriggerSting(ResolveSting);
        TriggerMusic();
        Trial.Resolve(this, (Trial t, TrialCard tc) =>
        {
            RunTrialResolve_Complete(t, tc, a_callback);
        });
    }

    /// <summary>
    /// Discards the card the trial passes back, then raises the progress event and the voice hook
    /// before a_callback.
    /// </summary>
    private void RunTrialResolve_Complete(Trial a_trial, TrialCard a_trialCard, Action a_callback)
    {
        Trial.OnStatusSet -= OnTrialStatusSet;
        TriggerMusicEnd();
        Discard(new DealData()
        {
            Card = a_trialCard
        });
        if (OnTrialProgressUpdated != null)
        {
            OnTrialProgressUpdated(a_trialCard);
        }
        PostResolveVoiceTrigger(a_trial);
        a_callback();
    }

    /// <summary>
    /// Empty hook for subclasses, called after the discard and progress event.
    /// </summary>
    protected virtual void PostResolveVoiceTrigger(Trial a_trial)
    {
    }

    /// <summary>
    /// Same subscribe and unsubscribe pairing as the resolve flow, but with no dealing or music, so
    /// the card stays where it is.
    /// </summary>
    public void RunTrialUpdateProgress(Action a_callback)
    {
        Trial.OnStatusSet += OnTrialStatusSet;
        Trial.StartEncounterLoad();
        Trial.WaitForEncounterLoad(() =>
        {
            RunTrialUpdateProgress_Begin(a_callback);
        });
    }

    private void RunTrialUpdateProgress_Begin(Action a_callback)
    {
        Trial.UpdateProgress(this, (Trial t, TrialCard tc) =>
        {
            RunTrialUpdateProgress_Complete(t, tc, a_callback);
        });
    }

    private void RunTrialUpdateProgress_Complete(Trial a_trial, TrialCard a_trialCard, Action a_callback)
    {
        Trial.OnStatusSet -= OnTrialStatusSet;
        if (OnTrialProgressUpdated != null)
        {
            OnTrialProgressUpdated(a_trialCard);
        }
        a_callback();
    }

    private void OnTrialStatusSet(Trial a_trial, Trial.StatusType a_status)
    {
        TriggerOutcomeSting(a_status);
    }

    /// <summary>
    /// a_callback receives the outcome reported by Trial.ExecuteOutcome.
    /// </summary>
    public void ExecuteTrialOutcome(Action<TrialOutcome> a_callback)
    {
        Trial.ExecuteOutcome(this, a_callback);
    }

    protected void TriggerMusic()
    {
        if (!string.IsNullOrEmpty(m_musicTrigger))
        {
            TriggerEffect(m_musicTrigger);
        }
    }

    /// <summary>
    /// Sends the stop effect only when a music trigger is set, matching TriggerMusic.
    /// </summary>
    protected void TriggerMusicEnd()
    {
        if (!string.IsNullOrEmpty(m_musicTrigger))
        {
            TriggerEffect("encounter_music_stop");
        }
    }

    /// <summary>
    /// Only Success and Failure map to stings, for example Success plays sting_trial_success by
    /// default; any other status plays nothing.
    /// </summary>
    public void TriggerOutcomeSting(Trial.StatusType a_outcomeType)
    {
        string stingName = string.Empty;
        if (a_outcomeType == Trial.StatusType.Success)
        {
            stingName = SuccessSting;
        }
        else if (a_outcomeType == Trial.StatusType.Failure)
        {
            stingName = FailureSting;
        }

        if (!string.IsNullOrEmpty(stingName))
        {
            TriggerSting(stingName);
        }
    }


    public bool IsEquipped
    {
        get
        {
            // Recomputed on each read from the player's trials data.
            return Trials.Contains(Player.Instance.TrialsData, this);
        }
    }

    public bool IsReserved
    {
        get
        {
            return false;
        }
    }

    public override IEnumerable<Keyword> Keywords
    {
        get
        {
            foreach (Keyword k in base.Keywords)
            {
                yield return k;
            }
            if (Trial != null)
            {
                foreach (Keyword k in Trial.Keywords)
                {
                    yield return k;
                }
            }
        }
    }

    public override IEnumerable<IValidatable> Validatables
    {
        get
        {
            foreach (IValidatable v in base.Validatables)
            {
                yield return v;
            }
            // Yields the trial even when it is null; Validate reports a missing trial separately.
            yield return Trial;
        }
    }

    public override void Validate(UnityEngine.Object a_context, Action<UnityEngine.Object, string> a_failCallback = null)
    {
        base.Validate(a_context, a_failCallback);

        // Reports the missing trial only through a_failCallback, so nothing is reported when no
        // callback is given.
        if (Trial == null)
        {
            string text = "TrialCard is missing a trial";
            if (a_failCallback != null)
                a_failCallback(a_context, text);
        }
    }


    public IEnumerable<Task> Tasks
    {
        get
        {
            // Yields at most one task, the campfire condition.
            if (m_campfirePowerConditionTask != null)
            {
                yield return m_campfirePowerConditionTask;
            }
        }
    }

    /// <summary>
    /// Built by Agent.Make on each read.
    /// </summary>
    public Agent agent { get { return Agent.Make(this); } }

    public IBlackboard blackboard { get { return this.Blackboard; } }

    public List<IBlackboard> nestedBlackboards { get { return null; } }

    public float elapsedTime { get { return 0; } }

    public UnityEngine.Object baseObject { get { return this; } }

    public void SendTaskOwnerDefaults()
    {
        foreach (Task t in Tasks)
        {
            t.SetOwnerSystem(this);
        }
    }

    public void SendEvent(EventData eventData)
    {
        // Ignores null events; otherwise sends OnCustomEvent to the agent's GameObject, and
        // DontRequireReceiver raises no error when nothing handles it.
        if (eventData == null)
            return;

        Agent a = agent;
        if (!a.IsNull)
        {
            agent.gameObject.SendMessage("OnCustomEvent", eventData, SendMessageOptions.DontRequireReceiver);
        }
    }

    public override void OnAfterDeserialize()
    {
        base.OnAfterDeserialize();

        // An empty JSON string leaves the current task untouched.
        if (string.IsNullOrEmpty(m_campfirePowerConditionTaskString))
            return;
        // With runtime optimisations on, objects whose GetInstanceID is positive skip the rebuild.
        if (JSONSerializer.RuntimeOptimisations && GetInstanceID() > 0)
            return;

        m_campfirePowerConditionTask = JSONSerializer.Deserialize<ConditionTask>(m_campfirePowerConditionTaskString);
    }

    public override void OnBeforeSerialize()
    {
        base.OnBeforeSerialize();

    }


    /// <summary>
    /// Begin stores the caller's callback and runs the encounter with OnStartEncounterComplete,
    /// which invokes that stored callback, so Begin must come before completion and a second Begin
    /// replaces the callback.
    /// </summary>
    public abstract class EncounterSequencable : ISequencable
    {
        private TrialCard m_trialCard = null;
        private Action m_callback;

        public EncounterSequencable(TrialCard a_card)
        {
            m_trialCard = a_card;
        }

        protected abstract void RunEncounter(TrialCard a_card, Action a_callback);

        protected void OnStartEncounterComplete()
        {
            m_callback();
        }

        public void Begin(Action a_callback)
        {
            m_callback = a_callback;
            RunEncounter(m_trialCard, OnStartEncounterComplete);
        }

        /// <summary>
        /// Runs only while the player can continue the run and the card is still equipped.
        /// </summary>
        public virtual bool IsValid()
        {
            if (!Player.Instance.CanContinueRun())
            {
                return false;
            }
            if (!m_trialCard.IsEquipped)
            {
                return false;
            }
            return true;
        }
    }

    public class StartEncounterSequencable : EncounterSequencable
    {
        public StartEncounterSequencable(TrialCard a_card) : base(a_card)
        {
        }
        protected override void RunEncounter(TrialCard a_card, Action a_callback)
        {
            // Runs the start flow, whose completion calls the stored callback.
            a_card.RunTrialStart(a_callback);
        }
    }

    public class ResolveEncounterSequencable : EncounterSequencable
    {
        public ResolveEncounterSequencable(TrialCard a_card) : base(a_card)
        {
        }
        protected override void RunEncounter(TrialCard a_card, Action a_callback)
        {
            // Runs the resolve flow, which discards the card before completing.
            a_card.RunTrialResolve(a_callback);
        }
    }
}
