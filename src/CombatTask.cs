/*
 * Runs one combat encounter as a graph task. Setup settles the player's companion card, raises the
 * pre-combat events, copies objectives, spawner cards and timer settings into a
 * CombatEncounter.Data, and waits for every objective to prepare before entering the level-in
 * state. Handlers that this task hooks onto GameState_Level_In supply scene data, faction, quest
 * prefab and level setup, and most of them unhook themselves on first use. Completion or failure
 * records the result on the blackboard, enters the level-out state and chains cleanup, the
 * final-object camera, equipment rewards, the map state and the post-combat events, and only then
 * ends the action. Asynchronous steps hand control back through flags that the Setup coroutines
 * poll every frame.
 */
using Fentera;
using Fentera.EnvironmentalStates;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Combat")]
public class CombatTask : ObservableTask, IKeywordOwner, ICardHolderProxy {
    public delegate System.Collections.IEnumerator CombatDelegate(CombatTask a_combatTask);

    /// ====== Fields & Properties ======
    [SerializeField, HideInInspector]
    public BBParameter<Fentera.EnvironmentalStates.EnvironmentStateType> m_environmentStateType;
    /// <summary>
    /// When true, GetSceneData requests a random environment state, but only if the task, the
    /// current challenge and the chosen scene result all give None.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_environmentStateRandom;
    [SerializeField, HideInInspector]
    public BBParameter<Fentera.EnvironmentalStates.EnvironmentStateFaction> m_environmentStateFaction;
    /// <summary>
    /// GetQuestPrefab loads it asynchronously on request, and Validate reports prefabs that contain
    /// EffectController components.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<LevelPropAssetBundleLink> m_questPrefab;
    /// <summary>
    /// PrepareCombat copies this onto Encounter.Instance rather than into the encounter data.
    /// </summary>
    [SerializeField, HideInInspector]
    public bool m_isStairCombatEncounter;
    [SerializeField, HideInInspector]
    public UIDialogue m_tutorialUIDialoguePrefab;
    /// <summary>
    /// OnCombatComplete writes true and OnCombatFailed writes false, so the graph can branch on the
    /// outcome after the task ends.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_successVar = new BBParameter<bool>();
    /// <summary>
    /// Objectives are copied into the encounter data, prepared one at a time before combat, told
    /// when combat exits and sequenced at the very end; GetCardHolders also exposes them.
    /// </summary>
    [SerializeField, HideInInspector, IncludeParseVariables]
    public List<CombatObjective> m_objectives = new List<CombatObjective>();
    /// <summary>
    /// Direct links that TargetSceneResult falls back to only after both blackboard links fail to
    /// resolve.
    /// </summary>
    [SerializeField, HideInInspector]
    public SceneLink m_scene = new SceneLink();
    /// <summary>
    /// First choice in TargetSceneResult and SceneInfo.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<SceneLink> m_sceneLink = new BBParameter<SceneLink>();
    [SerializeField, HideInInspector]
    public SceneSetLink m_sceneSet = new SceneSetLink();
    [SerializeField, HideInInspector]
    public BBParameter<SceneSetLink> m_sceneSetLink = new BBParameter<SceneSetLink>();
    /// <summary>
    /// The editor summary shows a timer when this is bound to the blackboard or is above zero;
    /// PrepareCombat passes the value on as it is.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<float> m_duration;
    /// <summary>
    /// Defaults to true: the companion is activated on entry unless it is already in the friendly
    /// container, and pre-combat listeners receive the setting in CombatData.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_autoUseCompanion = new BBParameter<bool>(true);
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_suppressCompanionVoice = new BBParameter<bool>();
    [SerializeField, HideInInspector]
    public BBParameter<int> m_companionVoiceIndex = new BBParameter<int>();
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_showTutorialHints = new BBParameter<bool>(false);
    [SerializeField, HideInInspector, IncludeParseVariables]
    public VariableString m_timerText = new VariableString();
    /// <summary>
    /// ExitCombat fills this from the encounter's TimeElapsed.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<float> m_timeElapsed = new BBParameter<float>();
    [SerializeField, HideInInspector]
    public BBParameter<CombatEncounter.ObjectiveRequirementType> m_objectiveRequirement = new BBParameter<CombatEncounter.ObjectiveRequirementType>();
    /// <summary>
    /// When set, OnCleanup changes the caravan environment after combat: to
    /// m_postCombatCaravanEnvironment if m_chooseSpecificCaravanEnvironment is set, otherwise to
    /// the manager's next state.
    /// </summary>
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_changeCaravanEnvironmentPostCombat;
    [SerializeField, HideInInspector]
    public BBParameter<bool> m_chooseSpecificCaravanEnvironment;
    [SerializeField, HideInInspector]
    public BBParameter<Fentera.EnvironmentalStates.EnvironmentStateCaravanType> m_postCombatCaravanEnvironment;

    /// <summary>
    /// One static slot, so RunningTask only reaches the most recently started task; Setup sets it,
    /// and OnStop or a static game reset clears it.
    /// </summary>
    private static CombatTask m_runningTask;
    /// <summary>
    /// PrepareCombat builds this and InitLevel hands it to the encounter descriptor.
    /// </summary>
    private CombatEncounter.Data m_combatData;
    private Fentera.EnvironmentalStates.EnvironmentStateType m_randomlyChosenEnvironmentStateType;
    /// <summary>
    /// Setup and the coroutines it starts poll these flags each frame; callbacks at the end of each
    /// event chain clear them.
    /// </summary>
    private bool m_waitingOnCompanion;
    private bool m_waitingOnPreCombat;
    private bool m_preparingCombatObjectives;
    private bool m_legacySettingsFoldout;

    /// <summary>
    /// Unhooks itself before anything else, so the scene is supplied once per combat. Environment
    /// type priority is this task's setting, then the current challenge's, then the one carried by
    /// the chosen scene result. The random request applies only when all three are None and the
    /// random flag is set; otherwise the SceneData default stays.
    /// </summary>
    private CombatEncounter.SceneData GetSceneData() {
        GameState_Level_In.GetSceneData -= GetSceneData;
        CombatEncounter.SceneData sceneData = new CombatEncounter.SceneData();
        // TargetSceneResult can roll a new random scene on each read, so it is read once and both
        // the scene and its type come from the same result.
        SceneResult sceneResult = TargetSceneResult;
        sceneData.Scene = sceneResult.Scene;
        if (m_environmentStateType.value != EnvironmentStateType.None) {
            sceneData.EnvironmentStateType = m_environmentStateType.value;
        } else if (Challenge.Instance.EnvironmentStateType != EnvironmentStateType.None) {
            sceneData.EnvironmentStateType = Challenge.Instance.EnvironmentStateType;
        } else if (sceneResult.Type != EnvironmentStateType.None) {
            sceneData.EnvironmentStateType = sceneResult.Type;
        } else if (m_environmentStateRandom.value) {
            sceneData.RandomEnvironmentStateType = true;
        }
        return sceneData;
    }

    /// <summary>
    /// Caps each team at four spawner cards; cards on other teams are ignored. Each pass discards
    /// the last player card that is not a companion, or the last enemy card that is not a boss.
    /// Example: six player cards whose last two are companions lose the fourth card, then the
    /// third, leaving four.
    /// </summary>
    private void ValidateSpawnerCards() {
        List<SpawnerCard> playerCards = new List<SpawnerCard>();
        List<SpawnerCard> enemyCards = new List<SpawnerCard>();
        foreach (SpawnerCard card in Encounter.CombatSpawnerCards) {
            if (card.Team == TeamType.Player) {
                playerCards.Add(card);
            } else if (card.Team == TeamType.Enemy) {
                enemyCards.Add(card);
            }
        }
        while (playerCards.Count > 4) {
            bool discarded = false;
            for (int i = playerCards.Count - 1; i >= 0; i--) {
                SpawnerCard card = playerCards[i];
                if (!(card is CompanionCard)) {
                    Card.Discard(card, (System.Action<Card, CardContainer>)null);
                    playerCards.RemoveAt(i);
                    discarded = true;
                    break;
                }
            }
            // Protected cards are never discarded; dropping the first entry from the local list
            // just lets the loop end once only protected cards remain.
            if (!discarded) {
                playerCards.RemoveAt(0);
            }
        }
        while (enemyCards.Count > 4) {
            bool discarded = false;
            for (int i = enemyCards.Count - 1; i >= 0; i--) {
                SpawnerCard card = enemyCards[i];
                if (!card.PrimaryAIRef.Boss) {
                    Card.Discard(card, (System.Action<Card, CardContainer>)null);
                    enemyCards.RemoveAt(i);
                    discarded = true;
                    break;
                }
            }
            if (!discarded) {
                enemyCards.RemoveAt(0);
            }
        }
    }

    public static CombatTask RunningTask { get { return m_runningTask; } }
    protected override bool YieldOnCamera { get { return false; } }

    /// <summary>
    /// GameResetHelper.OnStaticReset calls this after Setup hooks it, so a game reset also empties
    /// the static slot.
    /// </summary>
    private static void StaticReset() {
        m_runningTask = null;
    }

    /// <summary>
    /// Removes the reset hook added in Setup. Level-state subscriptions are removed separately by
    /// Complete and Dispose.
    /// </summary>
    protected override void OnStop() {
        m_runningTask = null;
        GameResetHelper.OnStaticReset -= StaticReset;
        base.OnStop();
    }

    public List<CombatObjective> Objectives { get { return m_objectives; } }
    /// <summary>
    /// Both properties resolve the direct links again on each read.
    /// </summary>
    public Scene Scene { get { return m_scene.Resolve(); } }
    public SceneSet SceneSet { get { return m_sceneSet.Resolve(); } }
    public SceneLink SceneLink { get { return m_sceneLink; } }
    public SceneSetLink SceneSetLink { get { return m_sceneSetLink; } }
    protected override Menu Menu { get { return null; } }

    /// <summary>
    /// Editor summary: "Combat" followed by each non-empty section on its own line.
    /// </summary>
    protected override string info {
        get {
            string result = "Combat";
            string sceneInfo = SceneInfo;
            if (!string.IsNullOrEmpty(sceneInfo)) {
                result = result + "\n" + sceneInfo;
            }
            string questInfo = QuestInfo;
            if (!string.IsNullOrEmpty(questInfo)) {
                result = result + "\n" + questInfo;
            }
            string objectiveInfo = ObjectiveInfo;
            if (!string.IsNullOrEmpty(objectiveInfo)) {
                result = result + "\n" + objectiveInfo;
            }
            string timerInfo = TimerInfo;
            if (!string.IsNullOrEmpty(timerInfo)) {
                result = result + "\n" + timerInfo;
            }
            string changeEnvironmentInfo = ChangeEnvironmentInfo;
            if (!string.IsNullOrEmpty(changeEnvironmentInfo)) {
                result = result + "\n" + changeEnvironmentInfo;
            }
            return result;
        }
    }

    /// <summary>
    /// The order of steps matters. The companion is settled before pre-combat listeners run.
    /// Pre-combat runs before PrepareCombat parks the companion hand out of action. Objectives
    /// finish preparing before the level-in state starts, which is the state the handlers
    /// registered in PrepareCombat listen to.
    /// </summary>
    protected override IEnumerator Setup() {
        m_runningTask = this;
        GameResetHelper.OnStaticReset += StaticReset;
        HandleCompanion();
        while (m_waitingOnCompanion) {
            yield return null;
        }
        yield return StartCoroutine(PreCombat());
        PrepareCombat();
        yield return StartCoroutine(PrepareCombatObjectives());
        Artifact.Data artifactData = Player.Instance.InventoryData.Artifact;
        // The exhausted voice line is posted only when an artifact card is equipped with zero
        // quantity left.
        if (artifactData != null && artifactData.Card != null && artifactData.Card.ArtifactQuantity == 0) {
            Voice.Instance.PostTrigger(Voice.Trigger.ArtifactExhausted, new object[0]);
        }
        yield return StartCoroutine(base.Setup());
        Game.Instance.SetActiveGameState<GameState_Level_In>();
    }

    /// <summary>
    /// Checks the blackboard scene link first and then the scene-set link, the same order
    /// TargetSceneResult uses, and falls back to the legacy text.
    /// </summary>
    private string SceneInfo {
        get {
            if (UsingSceneLink) {
                return string.Format("{0}\n({1}, {2})", m_sceneLink, m_environmentStateType, m_environmentStateFaction);
            }
            if (UsingSceneSetLink) {
                return string.Format("{0}\n({1})", m_sceneSetLink, m_environmentStateFaction);
            }
            return LegacySceneInfo;
        }
    }

    /// <summary>
    /// Shows the scene set's name when one is linked and the environment type otherwise, followed
    /// by the faction.
    /// </summary>
    private string LegacySceneInfo {
        get {
            string result = string.Empty;
            if (SceneSet != null) {
                result = result + "(" + SceneSet.name + ")\n";
            } else {
                result = result + "(" + m_environmentStateType.ToString() + ")";
            }
            result = result + " (" + m_environmentStateFaction.ToString() + ")";
            return result;
        }
    }

    private string QuestInfo {
        get {
            // Shown only when the parameter exists, is set, and holds a link that is not empty.
            if (m_questPrefab != null && !m_questPrefab.isNull && !m_questPrefab.isNone && !m_questPrefab.value.IsNull) {
                return "<b>Quest Prefab:</b> " + m_questPrefab.value.Name;
            }
            return string.Empty;
        }
    }

    private string ObjectiveInfo {
        get {
            if (m_objectives.Count > 0) {
                string result = "<i><b>Objectives</b>\n:";
                foreach (CombatObjective objective in m_objectives) {
                    if (objective != null) {
                        result = result + objective.Summary + "\n";
                    }
                }
                result += "</i>";
                return result;
            }
            return string.Empty;
        }
    }

    private string TimerInfo {
        get {
            // A blackboard-bound duration is listed even when its current value is zero.
            if (m_duration.useBlackboard || m_duration.value > 0f) {
                string result = "<b>Timer:</b> " + m_duration;
                // The string library is null when the owning system is not an IStringLibraryOwner.
                string preview = m_timerText.GetPreview(StringLibrary);
                if (!string.IsNullOrEmpty(preview)) {
                    result += string.Format("<i>({0})</i>", preview);
                }
                return result;
            }
            return string.Empty;
        }
    }

    private string ChangeEnvironmentInfo {
        get {
            if (m_changeCaravanEnvironmentPostCombat.value) {
                return "\nChange Post Combat Environment state to " + (m_chooseSpecificCaravanEnvironment.value ? m_postCombatCaravanEnvironment.value.ToString() : "Next in cycle");
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// True when the parameter is bound to a blackboard variable or holds a link that is not empty;
    /// &amp;&amp; binds tighter than ||.
    /// </summary>
    private bool UsingSceneLink { get { return m_sceneLink.useBlackboard || m_sceneLink.value != null && !m_sceneLink.value.IsNull; } }
    private bool UsingSceneSetLink { get { return m_sceneSetLink.useBlackboard || m_sceneSetLink.value != null && !m_sceneSetLink.value.IsNull; } }

    private StringLibrary StringLibrary {
        get {
            IStringLibraryOwner owner = ownerSystem as IStringLibraryOwner;
            if (owner == null) {
                return null;
            }
            return owner.StringLibrary;
        }
    }

    public override ICameraProperties Camera { get { return CardCamera.Instance.MapCamera; } }

    /// ====== Methods ======
    private void HandleCompanion() {
        // The flag is set first because every branch below clears it, possibly before this method
        // returns. With auto-use on and the companion not yet in the friendly container,
        // CardEventCompanionEnterCombat listeners run, and AutoAddCompanion then activates
        // whatever card the agent holds. All other cases go to HandleExistingCompanion, and having
        // no companion ends the wait at once.
        m_waitingOnCompanion = true;
        CompanionCard companionCard = Player.Instance.CompanionCard;
        if (companionCard != null) {
            if (m_autoUseCompanion) {
                if (!ListExtensions.ContainsRef<Card>(DeckManager.Instance.FriendlyContainer.Cards, companionCard)) {
                    CardAgent cardAgent = EventManager.GetAgent<CardAgent>();
                    cardAgent.Set(companionCard);
                    EventManager.Trigger<CardEventCompanionEnterCombat>(Agent.Make(cardAgent), agent => AutoAddCompanion(cardAgent.Get()));
                } else {
                    HandleExistingCompanion(companionCard);
                }
            } else {
                HandleExistingCompanion(companionCard);
            }
        } else {
            AddCompanionComplete();
        }
    }

    /// <summary>
    /// Only a companion already in the friendly container gets the enter-combat event;
    /// ReturnCompanion then decides where it goes.
    /// </summary>
    private void HandleExistingCompanion(CompanionCard a_card) {
        if (ListExtensions.ContainsRef<Card>(DeckManager.Instance.FriendlyContainer.Cards, a_card)) {
            CardAgent cardAgent = EventManager.GetAgent<CardAgent>();
            cardAgent.Set(a_card);
            EventManager.Trigger<CardEventCompanionEnterCombat>(Agent.Make(cardAgent), agent => ReturnCompanion(cardAgent.Get()));
        } else {
            AddCompanionComplete();
        }
    }

    /// <summary>
    /// If the agent's card comes back null, the wait ends without activation; otherwise
    /// CompanionActivated ends it once Card.Activate finishes.
    /// </summary>
    private void AutoAddCompanion(Card a_compaionCard) {
        if (a_compaionCard != null) {
            Card.Activate(a_compaionCard, CardProcessor.GetOwner<ITaskSystem>(ownerSystem), CompanionActivated);
        } else {
            AddCompanionComplete();
        }
    }

    /// <summary>
    /// Only when the agent's card comes back null is the companion, if it is still in the friendly
    /// container, dealt to the companion hand; the wait then ends when the deal completes. A
    /// non-null card ends the wait immediately.
    /// </summary>
    private void ReturnCompanion(Card a_companionCard) {
        if (a_companionCard == null) {
            CompanionCard companionCard = Player.Instance.CompanionCard;
            if (companionCard != null && ListExtensions.ContainsRef<Card>(DeckManager.Instance.FriendlyContainer.Cards, companionCard)) {
                Card.Deal(companionCard, DeckManager.Instance.PlayerCompanionHand.Container, (card, container) => AddCompanionComplete());
            } else {
                AddCompanionComplete();
            }
        } else {
            AddCompanionComplete();
        }
    }

    private void AddCompanionComplete() {
        m_waitingOnCompanion = false;
    }

    private void CompanionActivated(Card a_card) {
        m_waitingOnCompanion = false;
    }

    /// <summary>
    /// Starts the two-event pre-combat chain and polls until its last callback clears the flag.
    /// </summary>
    private System.Collections.IEnumerator PreCombat() {
        m_waitingOnPreCombat = true;
        PreCombat1();
        while (m_waitingOnPreCombat) {
            yield return null;
        }
    }

    /// <summary>
    /// CardEventPreCombat listeners read the auto-use setting through the shared CombatDataAgent,
    /// and SimpleEventPreCombat follows with the same agent.
    /// </summary>
    private void PreCombat1() {
        CombatData combatData = new CombatData();
        combatData.AutoUseCompanion = m_autoUseCompanion.value;
        CombatDataAgent combatDataAgent = EventManager.GetAgent<CombatDataAgent>();
        combatDataAgent.Set(combatData);
        EventManager.Trigger<CardEventPreCombat>(Agent.Make(combatDataAgent), agent => PreCombat2(combatDataAgent));
    }

    private void PreCombat2(CombatDataAgent a_combatDataAgent) {
        EventManager.Trigger<SimpleEventPreCombat>(Agent.Make(a_combatDataAgent), agent => PreCombatComplete(a_combatDataAgent));
    }

    /// <summary>
    /// The agent's data is cleared before the wait is released, so the agent holds nothing after
    /// the chain.
    /// </summary>
    private void PreCombatComplete(CombatDataAgent a_combatDataAgent) {
        a_combatDataAgent.Set(null);
        m_waitingOnPreCombat = false;
    }

    /// <summary>
    /// Payload that the pre-combat events pass to listeners.
    /// </summary>
    public class CombatData {
        public bool AutoUseCompanion;
    }

    /// <summary>
    /// Removes every static hook this task may have added, whatever stage it reached.
    /// </summary>
    public override void Dispose() {
        ClearAllEvents();
        base.Dispose();
    }

    /// <summary>
    /// Resolution order: blackboard scene link, blackboard scene set (random scene), direct scene,
    /// direct scene set (random scene), else null. A blackboard set that yields null falls through
    /// to the later options, but the direct set's result is returned as it is. Each read may roll a
    /// different scene.
    /// </summary>
    public SceneResult TargetSceneResult {
        get {
            if (m_sceneLink.value != null) {
                Scene scene = m_sceneLink.value.Resolve();
                if (scene != null) {
                    SceneResult result = new SceneResult();
                    result.Scene = scene;
                    return result;
                }
            }
            if (m_sceneSetLink.value != null) {
                SceneSet sceneSet = m_sceneSetLink.value.Resolve();
                if (sceneSet != null) {
                    SceneResult result = sceneSet.GetRandomScene();
                    if (result != null) {
                        return result;
                    }
                }
            }
            if (Scene != null) {
                SceneResult result = new SceneResult();
                result.Scene = Scene;
                return result;
            }
            if (SceneSet != null) {
                return SceneSet.GetRandomScene();
            }
            return null;
        }
    }

    /// <summary>
    /// Builds the encounter data and then registers the level-in hooks. The hooks remove themselves
    /// when used, or ClearAllEvents removes them.
    /// </summary>
    private void PrepareCombat() {
        m_combatData = new CombatEncounter.Data();
        foreach (CombatObjective objective in m_objectives) {
            m_combatData.ObjectiveRequirement = m_objectiveRequirement;
            m_combatData.Objectives.Add(objective);
            // Each objective refreshes its blackboard-bound fields from this task's blackboards
            // before the encounter uses it.
            objective.UpdateBBFields(blackboard, nestedBlackboards);
        }
        // Trimming runs before copying, so discarded cards never reach the encounter data.
        ValidateSpawnerCards();
        foreach (SpawnerCard card in Encounter.CombatSpawnerCards) {
            m_combatData.SpawnerCards.Add(card);
        }
        m_combatData.Duration = m_duration;
        m_combatData.ShowTutorialHints = m_showTutorialHints;
        Encounter.Instance.IsStairCombatEncounter = m_isStairCombatEncounter;
        m_combatData.TutorialUIDialoguePrefab = m_tutorialUIDialoguePrefab;
        m_combatData.SuppressCompanionVoice = m_suppressCompanionVoice;
        m_combatData.CompanionVoiceIndex = m_companionVoiceIndex;
        m_combatData.TimerText = m_timerText;
        m_combatData.StringLibrary = StringLibrary;
        DeckManager deckManager = DeckManager.Instance;
        CardContainer companionContainer = deckManager.PlayerCompanionHand.Container;
        // Parks every companion-hand card out of action for the fight, and
        // OnLevelOutTransitionComplete deals them back. The loop relies on each Deal taking a card
        // out of the companion hand.
        while (companionContainer.Cards.Count > 0) {
            Card.Deal(companionContainer, deckManager.PlayerOutOfActionContainer, (System.Action<Card, CardContainer>)null);
        }
        // Registered only after the encounter data is complete, because these handlers feed the
        // level-in state that Setup enters next.
        GameState_Level_In.GetSceneData += GetSceneData;
        GameState_Level_In.GetEnvironmentFaction += GetEnvironmentFaction;
        GameState_Level_In.LoadQuestPrefab += GetQuestPrefab;
        GameState_Level_In.InitLevel += InitLevel;
        GameState_Level_In.OnStartupComplete += OnLevelInStartUpComplete;
    }

    /// <summary>
    /// Removing a handler that is not subscribed does nothing in C#, so this can run at any stage.
    /// The existence check on CardTableManager is Unity's object test.
    /// </summary>
    private void ClearAllEvents() {
        GameState_Level_In.GetEnvironmentFaction -= GetEnvironmentFaction;
        GameState_Level_In.LoadQuestPrefab -= GetQuestPrefab;
        GameState_Level_In.InitLevel -= InitLevel;
        GameState_Level_In.OnStartupComplete -= OnLevelInStartUpComplete;
        GameState_Level_In.GetSceneData -= GetSceneData;
        GameState_Level_Out.OnCleanup -= OnCleanup;
        GameState_Level_Out.OnComplete -= OnLevelOutTransitionComplete;
        if (CardTableManager.Instance) {
            CardTableManager cardTableManager = CardTableManager.Instance;
            cardTableManager.OnReturnToMap -= DoOnReturnToMap;
        }
    }

    /// <summary>
    /// With no objectives the flag clears at once and the loop never yields.
    /// </summary>
    private System.Collections.IEnumerator PrepareCombatObjectives() {
        m_preparingCombatObjectives = true;
        PrepareCombatObjectives(0);
        while (m_preparingCombatObjectives) {
            yield return null;
        }
    }

    /// <summary>
    /// Objectives prepare strictly one after another: each Prepare callback starts the next index,
    /// and stepping past the end clears the flag.
    /// </summary>
    private void PrepareCombatObjectives(int a_objectiveIndex) {
        if (a_objectiveIndex < m_objectives.Count) {
            CombatObjective objective = m_objectives[a_objectiveIndex];
            objective.Prepare(() => PrepareCombatObjectives(a_objectiveIndex + 1));
        } else {
            m_preparingCombatObjectives = false;
        }
    }

    /// <summary>
    /// A one-shot handler that unhooks itself and returns the configured faction.
    /// </summary>
    private Fentera.EnvironmentalStates.EnvironmentStateFaction GetEnvironmentFaction() {
        GameState_Level_In.GetEnvironmentFaction -= GetEnvironmentFaction;
        return m_environmentStateFaction;
    }

    /// <summary>
    /// One-shot handler; returns null when no quest prefab is set.
    /// </summary>
    private AssetBundleLoadAssetOperation GetQuestPrefab() {
        GameState_Level_In.LoadQuestPrefab -= GetQuestPrefab;
        if (m_questPrefab != null && m_questPrefab.value != null) {
            return m_questPrefab.value.ResolveAsync();
        }
        return null;
    }

    /// <summary>
    /// Creates the encounter descriptor, gives it m_combatData and instantiates it, passing
    /// a_callback on so that it runs only after the level pool has built. The outcome handlers are
    /// hooked here, before OnLevelInStartUpComplete calls Begin.
    /// </summary>
    private void InitLevel(System.Action a_callback) {
        CombatEncounterDescriptor.Create();
        CombatEncounterDescriptor.Instance.CombatEncounterData = m_combatData;
        CombatEncounterDescriptor.Instance.InstantiateCombatEncounter(() => OnCombatEncounterInstantiated(a_callback));
        CombatEncounter.OnComplete += OnCombatComplete;
        CombatEncounter.OnFailed += OnCombatFailed;
        GameState_Level_In.InitLevel -= InitLevel;
    }

    /// <summary>
    /// Creates a "Level Pool" object on demand so that CacheAndBuild always has an instance.
    /// </summary>
    private void OnCombatEncounterInstantiated(System.Action a_callback) {
        if (LevelPool.Instance == null) {
            GameObject levelPool = new GameObject("Level Pool");
            levelPool.AddComponent<LevelPool>();
        }
        StartCoroutine(LevelPool.Instance.CacheAndBuild(a_callback, false));
    }

    /// <summary>
    /// Stats are initialised and attached before Begin so that the whole fight is recorded.
    /// </summary>
    private void OnLevelInStartUpComplete() {
        GameState_Level_In.OnStartupComplete -= OnLevelInStartUpComplete;
        CombatStats.Instance.Init();
        CombatStats.Instance.Attach();
        EquipmentStats.Instance.Attach();
        CombatEncounter.Instance.Begin();
    }

    private void OnCombatComplete(CombatEncounter a_combatEncounter) {
        m_successVar.value = true;
        ExitCombat(a_combatEncounter);
    }

    private void OnCombatFailed(CombatEncounter a_combatEncounter) {
        m_successVar.value = false;
        ExitCombat(a_combatEncounter);
    }

    /// <summary>
    /// Shared by both outcomes. It notifies the objectives, stops equipment tracking and stores the
    /// elapsed time. It then swaps the encounter handlers for level-out and return-to-map handlers
    /// before entering the level-out state.
    /// </summary>
    private void ExitCombat(CombatEncounter a_combatEncounter) {
        foreach (CombatObjective objective in m_objectives) {
            objective.OnExitCombat();
        }
        EquipmentStats.Instance.Detatch();
        m_timeElapsed.value = a_combatEncounter.TimeElapsed;
        CombatEncounter.OnComplete -= OnCombatComplete;
        CombatEncounter.OnFailed -= OnCombatFailed;
        GameState_Level_Out.OnCleanup += OnCleanup;
        GameState_Level_Out.OnComplete += OnLevelOutTransitionComplete;
        CardTableManager cardTableManager = CardTableManager.Instance;
        cardTableManager.OnReturnToMap += DoOnReturnToMap;
        Debug.Log("CombatTask->ExitCombat() - Game.Instance.SetActiveGameState<GameState_Level_Out>();");
        Game.Instance.SetActiveGameState<GameState_Level_Out>();
    }

    /// <summary>
    /// Reads the complete context, waits one frame, then disables combat effects. The final-object
    /// camera plays for a success whose final object is in view, or, failing that, when the
    /// player's health is zero, with the player as the final object. Dev runs then go straight to
    /// the play state and skip the caravan and HUD steps.
    /// </summary>
    private System.Collections.IEnumerator OnCleanup(ITransition a_transition) {
        GameState_Level_Out.OnCleanup -= OnCleanup;
        Player.Instance.CacheAbilityUse();
        PlayerController playerController = PlayerController.Instance;
        if (playerController && playerController.Combat) {
            playerController.Combat.ResetAttack(true, true);
        }
        CombatEncounter.CompleteContext encounterCompleteContext = CombatEncounter.Instance.EncounterCompleteContext;
        yield return null;
        CombatEffect.CanProcess = false;
        if (encounterCompleteContext != null && encounterCompleteContext.Success && encounterCompleteContext.IsInCameraFrustum) {
            yield return StartCoroutine(WatchFinalObjectDestruction(a_transition, encounterCompleteContext));
        } else if (Player.Instance.Health.Get() <= 0f) {
            encounterCompleteContext.FinalObject = playerController.gameObject;
            yield return StartCoroutine(WatchFinalObjectDestruction(a_transition, encounterCompleteContext));
        }
        // A missing context counts as success for the voice line.
        if (encounterCompleteContext == null || encounterCompleteContext.Success) {
            if (Voice.Instance != null) {
                Voice.Instance.PostTrigger(Voice.Trigger.CombatSuccess, new object[0]);
            }
        } else if (Voice.Instance != null) {
            Voice.Instance.PostTrigger(Voice.Trigger.CombatFailure, new object[0]);
        }
        if (Game.IsDevRun) {
            Game.Instance.SetActiveGameState<GameState_Level_Play>();
            yield break;
        }
        if (m_changeCaravanEnvironmentPostCombat.value) {
            if (m_chooseSpecificCaravanEnvironment.value) {
                CaravanEnvironmentStateManager.SetPendingState(m_postCombatCaravanEnvironment.value);
            } else {
                CaravanEnvironmentStateManager.NextEnvironmentState();
            }
        }
        if (UI2D.Instance.CombatHUD.IsShowing) {
            UI2D.Instance.CombatHUD.Hide();
        }
    }

    /// <summary>
    /// Reverses PrepareCombat by dealing every parked card back to the companion hand, then
    /// processes rewards.
    /// </summary>
    private void OnLevelOutTransitionComplete() {
        GameState_Level_Out.OnComplete -= OnLevelOutTransitionComplete;
        DeckManager deckManager = DeckManager.Instance;
        while (deckManager.PlayerOutOfActionContainer.Cards.Count > 0) {
            Card.Deal(deckManager.PlayerOutOfActionContainer, deckManager.PlayerCompanionHand.Container, (System.Action<Card, CardContainer>)null);
        }
        StartCoroutine(ProcessCombatStats());
    }

    /// <summary>
    /// Adds this fight's stats for the equipped cards, then awards each unlockable card in turn.
    /// The two-second pause happens once, before the first reward: three unlockable cards give a 2
    /// s wait and then three rewards back to back. Afterwards CardEventOnCombatComplete fires, and
    /// its completion moves to the map state.
    /// </summary>
    private System.Collections.IEnumerator ProcessCombatStats() {
        EquipmentStats equipmentStats = EquipmentStats.Instance;
        IEnumerable<EquipmentCard> equippedCards = Player.Instance.InventoryData.EquippedCards;
        equipmentStats.AddCombatStats(equippedCards);
        bool delay = true;
        foreach (EquipmentCard card in equippedCards) {
            if (equipmentStats.CanUnlock(card)) {
                if (delay) {
                    yield return new WaitForSeconds(2f);
                    delay = false;
                }
                yield return StartCoroutine(equipmentStats.WinRewards(card));
            }
        }
        EventManager.Trigger<CardEventOnCombatComplete>(agent => OnCombatCompleteEventFinished());
    }

    private void OnCombatCompleteEventFinished() {
        Game.Instance.SetActiveGameState<GameState_Map>();
    }

    /// <summary>
    /// ExitCombat hooks this; the camera transition finishes before the post-combat chain starts.
    /// </summary>
    private void DoOnReturnToMap() {
        StartCoroutine(OnReturnToMap());
    }

    private System.Collections.IEnumerator OnReturnToMap() {
        yield return StartCoroutine(TransitionCameraOut());
        PostCombat1();
    }

    /// <summary>
    /// Post-combat chain: CardEventPostCombat, SimpleEventPostCombat, saving stats into the
    /// challenge, SimpleEventPostCombatStats, then PostCombatComplete. Each step starts from the
    /// previous event's completion callback.
    /// </summary>
    private void PostCombat1() {
        EventManager.Trigger<CardEventPostCombat>(agent => PostCombat2());
    }

    private void PostCombat2() {
        EventManager.Trigger<SimpleEventPostCombat>(agent => PostCombat3());
    }

    private void PostCombat3() {
        ChallengeStats.Instance.AddCombatStats(CombatStats.Instance.Save());
        EventManager.Trigger<SimpleEventPostCombatStats>(agent => PostCombatComplete());
    }

    /// <summary>
    /// Carries the poison stacks gained in combat over to the player, then runs one end item per
    /// objective before Complete.
    /// </summary>
    private void PostCombatComplete() {
        Player.Instance.AddPoisonStacks(CombatStats.Instance.NumPoisonStacks, null);
        List<ISequencable> sequence = new List<ISequencable>();
        for (int i = 0; i < m_objectives.Count; i++) {
            CombatObjective objective = m_objectives[i];
            sequence.Add(new CombatObjective.EndCombatTaskSequencable(objective));
        }
        Sequence.Begin(sequence, Complete);
    }

    /// <summary>
    /// Unhooks everything and ends the action as finished; the combat outcome itself lives in
    /// m_successVar.
    /// </summary>
    private void Complete() {
        ClearAllEvents();
        EndAction(true);
    }

    /// <summary>
    /// Picks the camera target. It starts from the final object, moves to its aim transform, then
    /// to the model's "hit" node when that differs from the model, then to the highest ragdoll
    /// impulse body by world Y. An AI controller can override the camera duration.
    /// </summary>
    private System.Collections.IEnumerator WatchFinalObjectDestruction(ITransition a_transition, CombatEncounter.CompleteContext a_encounterCompleteContext) {
        Transform target = a_encounterCompleteContext.FinalObject.transform;
        float? cameraDurationOverride = null;
        Targetable targetable = target.GetComponent<Targetable>();
        if (targetable != null) {
            target = targetable.AimTransform;
            AIController aiController = targetable.GetComponent<AIController>();
            if (aiController != null) {
                cameraDurationOverride = aiController.GloryCameraDurationOverride;
            }
            Model model = ModelUtils.GetModel<Targetable>(targetable);
            if (model != null) {
                Transform hitNode = model.FindAttachNode("hit");
                if (hitNode != model.transform) {
                    target = hitNode;
                }
                Ragdoll ragdoll = model.GetComponentInChildren<Ragdoll>();
                if (ragdoll != null && ragdoll.SceneParent != null) {
                    RagdollDefinition ragdollDefinition = ragdoll.SceneParent.GetComponent<RagdollDefinition>();
                    if (ragdollDefinition != null) {
                        Transform[] impulseBodies = ragdollDefinition.ImpulseBodies;
                        Transform highestBody = null;
                        float highestY = float.MinValue;
                        for (int i = 0; i < impulseBodies.Length; i++) {
                            Transform body = impulseBodies[i];
                            float y = body.position.y;
                            // The first body is always taken, and later bodies replace it only
                            // when strictly higher. For Y values 0.2, 1.4 and 0.9 the 1.4 body
                            // wins.
                            if (highestBody == null || y > highestY) {
                                highestBody = body;
                                highestY = y;
                            }
                        }
                        if (highestBody != null) {
                            target = highestBody;
                        }
                    }
                }
            }
        }
        GloryCamera gloryCameraPrefab = null;
        // The camera prefab depends on the final object: the player, a portal, or anything else.
        if (a_encounterCompleteContext.FinalObject.GetComponent<PlayerController>() != null) {
            gloryCameraPrefab = LevelManager.Instance.GloryCameraPrefab;
        } else if (a_encounterCompleteContext.FinalObject.GetComponent<Portal>() != null) {
            gloryCameraPrefab = LevelManager.Instance.PortalCameraPrefab;
        } else {
            gloryCameraPrefab = LevelManager.Instance.DeathCameraPrefab;
        }
        if (gloryCameraPrefab != null) {
            GloryCamera gloryCamera = Object.Instantiate<GloryCamera>(gloryCameraPrefab);
            StartCoroutine(gloryCamera.Play(target, cameraDurationOverride, true));
            // Waits in unscaled time for the camera's duration minus 8.5 s, floored at zero: a 10
            // s shot waits 1.5 s and a 6 s shot does not wait. The camera keeps playing in its own
            // coroutine.
            yield return StartCoroutine(WaitForRealSeconds(Mathf.Max(0f, gloryCamera.LastDuration - 8.5f)));
        }
    }

    /// <summary>
    /// Uses realtimeSinceStartup, so Time.timeScale does not affect the wait.
    /// </summary>
    private System.Collections.IEnumerator WaitForRealSeconds(float a_time) {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + a_time) {
            yield return null;
        }
    }

    /// <summary>
    /// Appends one message per problem to the base result: a quest prefab with EffectController
    /// components (inactive children included), no scene source of any kind, or a Corrupted
    /// faction.
    /// </summary>
    public override string Validate() {
        string result = base.Validate();
        if (m_questPrefab != null && m_questPrefab.value != null && !m_questPrefab.value.IsNull) {
            LevelProp levelProp = m_questPrefab.value.Resolve<LevelProp>();
            EffectController[] effectControllers = levelProp.GetComponentsInChildren<EffectController>(true);
            if (effectControllers.Length > 0) {
                result = result + " Node " + node.ID + ": '" + name + "' -> CombatTask.m_questPrefab (" + levelProp + ") contains EffectControllers! Replace SFX with AmbientController and remove ParticleEffectController.'";
            }
        }
        if (!UsingSceneLink && !UsingSceneSetLink && Scene == null && SceneSet == null) {
            result = result + " Node " + node.ID + ": '" + name + "' -> CombatTask has no scene or sceneset'";
        }
        if (m_environmentStateFaction != null && m_environmentStateFaction.value == EnvironmentStateFaction.Corrupted) {
            result = result + " Node " + node.ID + ": '" + name + "' -> CombatTask has environment faction set to Corrupted!'";
        }
        return result;
    }

    public IEnumerable<Keyword> Keywords {
        get {
            yield return Keyword.Combat;
        }
    }

    /// <summary>
    /// Each non-null objective acts as a card holder.
    /// </summary>
    public IEnumerable<ICardHolder> GetCardHolders() {
        for (int i = 0; i < m_objectives.Count; i++) {
            CombatObjective objective = m_objectives[i];
            if (objective != null) {
                yield return objective;
            }
        }
    }

    public IEnumerable<ICardHolderProxy> GetCardHolderProxies() {
        yield break;
    }
}
