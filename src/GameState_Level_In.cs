/*
 * Runs the transition from the card table into a combat level. On entering, Startup picks at most
 * one intro showcase (boss, companion or enemy spawner, or equipped weapon or shield) using play
 * records in the profile key data. It then flies the table cards into a wormhole while the level
 * scene loads, and waits for the installed InitLevel hook to call back before LevelTransition
 * creates spawners, plays the intro camera and any showcase title, and hands over to
 * GameState_Level_Play. Dev runs skip the cards and the showcase, build equipment and spawners
 * directly, and finish after a fixed delay. The intro fields set by DetermineShowcase are read
 * later by AnimateCards, LevelTransition and the Invoke callbacks, so DetermineShowcase must run
 * before them.
 */
using System.Collections;
using JetBrains.Annotations;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Fentera.EnvironmentalStates;
using System;
using System.Collections.Generic;
using Fentera.Cameras;
using Fentera.Data;
using Fentera.Graphics;
using Fentera.PostProcess;
using Fentera.Environment;

/// <summary>
/// Hands itself to the intro camera's Play coroutine, which can read Skip, CanProceed and this
/// class's skippable WaitForSeconds. StartSpawn, StartShowCaseSpawn and PlayerShowCaseAnim expose
/// flags this class raises at set points of the transition.
/// </summary>
public class GameState_Level_In : GameState, ITransition, IUISelectionObject, ISpawnDelay
{
    /// <summary>
    /// Real-time seconds measured across LoadLevel. In normal runs the clock starts after the
    /// wormhole card animation, so that animation is not counted. Either way it stops after the
    /// additive levels are requested and before the quest prefab and player controller waits.
    /// </summary>
    public static float s_lastLevelLoadTime;
    /// <summary>
    /// Written together with s_lastLevelLoadTime from LevelManager's last loaded scene name.
    /// </summary>
    public static string s_lastLevelLoadedName = string.Empty;

    /// <summary>
    /// Durations in seconds used by AnimateCards, ArrangeCard and TriggerWormhole; the default
    /// values come from the initializer on m_transitionTimes and can be overridden in the
    /// inspector.
    /// </summary>
    [Serializable]
    public struct TransitionInTimes
    {
        public float EncounterFlightTime;
        /// <summary>
        /// Pause after the encounter cards land, before the feature and left cards start.
        /// </summary>
        public float EncounterPauseTime;
        public float LeftTime;
        public float RightTime;
        public float FeatureTime;
        /// <summary>
        /// Delay between one card and the next within a group, so a group of n cards holds its
        /// caller for n times this value.
        /// </summary>
        public float CardSplitTime;
        /// <summary>
        /// TriggerWormhole waits this plus a further fixed second before starting the wormhole
        /// transition, so the defaults give 2.5 seconds.
        /// </summary>
        public float WormholeDelay;
    }

    /// <summary>
    /// Per-showcase camera prefabs and light rigs. The equipment SetIntroVariables picks entries by
    /// equipment category and weapon handedness. wormholeNormal is the default intro camera,
    /// spawnerFallback is used when an AI intro definition yields no camera, and defaultLightRig is
    /// used when it yields no rig.
    /// </summary>
    [Serializable]
    public class IntroCamData
    {
        public AnimatedCamera wormholeNormal;

        public AnimatedCamera playerSword;
        public AnimatedCamera playerShield;

        public AnimatedCamera playerTwoHanded;
        public AnimatedCamera playerDualWield;

        public AnimatedCamera playerHelm;
        public AnimatedCamera playerArmor;

        public AnimatedCamera spawnerFallback;

        public ShowCaseLightRig defaultLightRig;

        public Transform playerSwordTitle;
        public Transform playerShieldTitle;

        public Transform playerTwoHandedTitle;
        public Transform playerDualWieldTitle;

        public Transform playerHelmTitle;
        public Transform playerArmorTitle;

        public Transform spawnerFallbackTitle;

        public ShowCaseLightRig playerSwordLightRig;
        public ShowCaseLightRig playerShieldLightRig;

        public ShowCaseLightRig playerTwoHandedLightRig;
        public ShowCaseLightRig playerDualWieldLightRig;

        public ShowCaseLightRig playerHelmLightRig;
        public ShowCaseLightRig playerArmorLightRig;

    }

    /// <summary>
    /// World darken FadeIntensity values for LevelTransition: friendly applies on every non-trap
    /// level, then enemy replaces it when the showcased spawner card is on the enemy team.
    /// </summary>
    [Serializable]
    public class WorldDarkenFadeIntensity
    {
        public float enemy;
        public float friendly;
    }

    public enum IntroShowCase
    {
        PlayerSword = 0,
        PlayerShield,
        PlayerTwoHanded,
        PlayerDualWield,
        PlayerHelm,
        PlayerArmor,
        SpawnerFallback
    }

    /// <summary>
    /// Chosen by DetermineShowcase. LevelTransition treats Boss and Spawner the same way; they
    /// differ only in the title trigger picked.
    /// </summary>
    public enum ShowcaseType
    {
        None,
        Boss,
        Spawner,
        Equipment
    }

    /// <summary>
    /// Each prefix is joined to a showcase id to form a profile key. A stored value of 1 under that
    /// key marks the intro as already played, so the three prefixes keep companion, equipment and
    /// monster records apart.
    /// </summary>
    private readonly string INTRO_COMPANION_PREFIX = "INTRO_CO_";
    private readonly string INTRO_EQUIPMENTCARD_PREFIX = "INTRO_EQ_";
    private readonly string INTRO_MONSTER_PREFIX = "INTRO_MO_";

    /// <summary>
    /// Defaults used when the serialized value has not been edited.
    /// </summary>
    [SerializeField] private TransitionInTimes m_transitionTimes = new()
    {
        EncounterFlightTime = 1f,
        EncounterPauseTime  = 0.5f,
        LeftTime            = 1.5f,
        RightTime           = 1.5f,
        FeatureTime         = 1f,
        CardSplitTime       = 0.4f,
        WormholeDelay       = 1.5f
    };
    [SerializeField] private Menu                   m_levelInMenu;
    [SerializeField] private Menu                   m_playMenu;
    /// <summary>
    /// Its UISelectable's SelectAction is cleared once LevelTransition manages to lock the
    /// selectable group.
    /// </summary>
    [SerializeField] private Transform              m_skipObject;
    /// <summary>
    /// Checked only for null, as the condition for swapping from the card table 3D UI camera to the
    /// combat one in LoadLevel.
    /// </summary>
    [SerializeField] private AudioListener          m_cardTableAudioListener;
    [SerializeField] private Camera                 m_cardTable3DUICamera;
    [SerializeField] private Camera                 m_combat3DUICamera;
    [SerializeField] private AnimatedCamera         m_levelWormholeIntroCamera;
    [SerializeField] private IntroCamData           m_introCameras;
    [SerializeField] private FlightPath             m_encounterFlightPath;
    [SerializeField] private FlightPath             m_equipmentFlightPath;
    [SerializeField] private FlightPath             m_leftShowcaseFlightPath;
    [SerializeField] private FlightPath             m_rightShowcaseFlightPath;
    [SerializeField] private FlightPath             m_leftFlightPath;
    [SerializeField] private FlightPath             m_rightFlightPath;
    [SerializeField] private Menu                   m_showcaseMenu;
    [SerializeField] private UIShowcase             m_uiShowcase;
    [SerializeField] private WorldDarkenFadeIntensity m_worldDarkenFadeIntensity;

    /// <summary>
    /// Static so the SceneData property works without an instance. Refreshed from GetSceneData on
    /// each Startup, null when that hook is absent, and cleared in OnDestroy.
    /// </summary>
    private static CombatEncounter.SceneData m_sceneData;
    /// <summary>
    /// Reset to false at the start of LoadLevel. SkipTransition sets it, which makes the public
    /// WaitForSeconds return at once.
    /// </summary>
    private bool                             m_skip;
    /// <summary>
    /// Profile key of the intro being shown. LevelTransition records it as played near the end,
    /// then nulls it.
    /// </summary>
    [CanBeNull] string                         m_playingIntroId;
    /// <summary>
    /// Raised only after the intro, the showcase menu and the fades are done, or immediately in dev
    /// runs.
    /// </summary>
    private bool                             m_startSpawn;
    /// <summary>
    /// Raised when the intro camera's unit animation start time is reached, straight away when that
    /// time is zero, and in every case before the normal spawn flag.
    /// </summary>
    private bool                             m_startShowCaseSpawn;
    /// <summary>
    /// Spawn animation name for an equipment showcase. When it is non-empty, LevelTransition
    /// triggers StopPlayerSpawn instead of StopAISpawn.
    /// </summary>
    [CanBeNull]string                          m_playerShowCaseAnim;
    /// <summary>
    /// Light rig created under the intro transform or the player spawn. It is hidden at first
    /// unless an equipment card is showcased, and destroyed once the intro ends.
    /// </summary>
    [CanBeNull]private ShowCaseLightRig        m_introLightRigInstance;
    /// <summary>
    /// Makes OnShowCaseTitle act only once per transition. It also tells LevelTransition that the
    /// showcase menu was pushed and must be popped.
    /// </summary>
    private bool                             m_showcaseMenuTriggered;
    /// <summary>
    /// Backs CanProceed. It is raised while the title and input wait are active and lowered after
    /// the fade to black.
    /// </summary>
    private bool                             m_waitForShowCase;
    /// <summary>
    /// Keeps LevelTransition's intro loop running until OnShowcaseInput clears it.
    /// </summary>
    private bool                             m_waitingForIntroInput;

    // intro vars
    [CanBeNull]private AIRef              m_introAIRef;
    /// <summary>
    /// Spawner card picked for a Boss or Spawner showcase. LevelTransition uses it to order
    /// spawners, and it is cleared at the end of the transition.
    /// </summary>
    [CanBeNull]private SpawnerCard        m_introSpawnerCard;
    /// <summary>
    /// Equipped card picked for an equipment showcase. AddEquipment leaves it out of the general
    /// equipment group so it flies only as the feature card.
    /// </summary>
    [CanBeNull]private EquipmentCard      m_introEquipment;
    /// <summary>
    /// Effect trigger name used by OnShowCaseTitle, chosen per showcase type in DetermineShowcase.
    /// </summary>
    [CanBeNull]private string             m_showcaseTitleTrigger;
    /// <summary>
    /// Anchor returned by CreateSpawners. The intro camera, light rig and title effect attach here,
    /// or to the level's player spawn when it is null.
    /// </summary>
    [CanBeNull]private Transform          m_introTransform;
    private           ShowcaseType       m_showcaseType;
    /// <summary>
    /// Equipped cards other than the intro equipment, flown as the last group in AnimateCards.
    /// </summary>
    [CanBeNull]private List<Card>         m_equipmentCards;
    /// <summary>
    /// Cards that AnimateCards pulled out of a container. ResetCards adds them back to their last
    /// container and then clears the list.
    /// </summary>
    [CanBeNull]private List<Card>         m_equipmentCardsToReset;

    public static CombatEncounter.SceneData SceneData => m_sceneData;

    public bool StartSpawn => m_startSpawn;

    public bool StartShowCaseSpawn => m_startShowCaseSpawn;

    public string PlayerShowCaseAnim => m_playerShowCaseAnim;

    /// <summary>
    /// Called after loading in normal runs with DoInitLevelComplete as its callback. The private
    /// DoInitLevelComplete is handed to nothing else here, so startup only continues when the
    /// installed hook invokes the callback it receives.
    /// </summary>
    [CanBeNull]public static LevelInDelegate InitLevel { get; set; }

    public static GetSceneDataDelegate GetSceneData;

    [CanBeNull]public static EnvironmentFactionDelegate GetEnvironmentFaction { get; set; }

    [CanBeNull]public static QuestPrefabDelegate LoadQuestPrefab { get; set; }

    [CanBeNull]public static StartupDelegate OnStartupComplete { get; set; }

    /// <summary>
    /// Static members outlive this component, so every hook and the static scene data are nulled to
    /// stop a destroyed instance's callbacks or data carrying into the next level load.
    /// </summary>
    private void OnDestroy()
    {
        InitLevel = null;
        GetSceneData = null;
        GetEnvironmentFaction = null;
        LoadQuestPrefab = null;
        OnStartupComplete = null;
        m_sceneData = null;
    }

    /// <summary>
    /// The cursor stays disabled for the whole transition and is restored in OnExit.
    /// </summary>
    protected override void OnEnter()
    {
        Debug.Log("GameState_Level_In.OnEnter");

        UIInputManager.DisableCursor = true;

        StartCoroutine(Startup());
    }

    protected override void OnExit()
    {
        Debug.Log("GameState_Level_In.OnExit");
        
        UIInputManager.DisableCursor = false;
    }

    /// <summary>
    /// Setting m_skip ends any running call to the public WaitForSeconds on its next frame.
    /// </summary>
    private void SkipTransition()
    {
        m_skip = true;
        UISelection.TryClearHover(this);
    }

    /// <summary>
    /// Runs the whole entry sequence. The menu push is retried every frame until MenuManager
    /// accepts it. DetermineShowcase must come before LoadLevel because AnimateCards, started
    /// inside LoadLevel, reads the chosen intro equipment and spawner card. Normal runs finish
    /// through InitLevel's callback; dev runs build everything inline and call CompleteStartup
    /// directly.
    /// </summary>
    private IEnumerator Startup()
    {
        Player.Instance.SetStatsCombatMode(true);

        if (false == Game.IsDevRun)
        {
            while (false == MenuManager.Instance.Push(m_levelInMenu))
            {
                yield return null;
            }

            UI2D.Instance.HighlightNavBarElement(NavBarControl.NavElementTag.navbar_inventory);
        }

        // The component is reused across levels, so the flags from a previous transition are
        // cleared on each entry.
        m_showcaseMenuTriggered = false;
        m_startSpawn            = false;
        m_startShowCaseSpawn    = false;
        m_playerShowCaseAnim    = null;

        if (false == Game.IsDevRun)
        {
            DetermineShowcase();
        }

        // Scene data must be in place before LoadLevel, which reads its Scene and, later, its
        // environment settings.
        if (GetSceneData != null)
        {
            m_sceneData = GetSceneData();
        }
        else
        {
            m_sceneData = null;
        }

        yield return StartCoroutine(LoadLevel());

        if (false == Game.IsDevRun)
        {
            // Makes the player camera cut rather than blend while the intro camera takes over.
            // LevelTransition turns blending back on at its very end.
            PlayerCamera.Instance.InstantBlend = true;

            if (InitLevel != null)
            {
                InitLevel(DoInitLevelComplete);
            }
        }
        else
        {
            // Dev runs play no intro, so both spawn flags are raised before anything is built.
            m_startSpawn = true;
            m_startShowCaseSpawn = true;

            // Dev path: the encounter is created from the descriptor, then every equipment,
            // modifier and rule-change set on the player is built before the spawners.
            var combatEncounter = CombatEncounterDescriptor.Instance.InstantiateCombatEncounter(null);
            CombatEncounter.Instance.AllowInput = true;
            PlayerController.Instance.Inventory.CreateArmour();
            PlayerController.Instance.Inventory.CreateHelm();
            PlayerController.Instance.Inventory.CreateShield();
            PlayerController.Instance.Inventory.CreateWeapon();
            PlayerController.Instance.Inventory.CreateNonVisibleEquipment();
            PlayerController.Instance.Modifiers.CreateBlessings();
            PlayerController.Instance.Modifiers.CreateCurses();
			PlayerController.Instance.RuleChanges.CreateRuleChanges();

			// A level pool is created on demand so the CacheAndBuild call below always has an
			// instance to run on.
			if (LevelPool.Instance == null)
            {
                var pool = new GameObject("Level Pool");
                pool.AddComponent<LevelPool>();
            }

            // Preloaded here: a boss stage's spawners (BossBattleManager.AllSpawners) are loaded by no one else.
            yield return StartCoroutine(LevelPool.Instance.CacheAndBuild(null, true));

            // Spawners are created by index straight from the descriptor data, enemy team first
            // and then player team, without spawner cards. This differs from LevelTransition,
            // which creates them from the encounter's combat spawner cards.
            var enemySpawners = CombatEncounterDescriptor.Instance.CombatEncounterData.EnemySpawners;
            for (var i = 0; i < enemySpawners.Count; i++)
            {
                var info = new SpawnerInfo
                {
                    Team = TeamType.Enemy,
                    Index = i,
                };

                combatEncounter.CreateSpawner(info);
            }

            var friendlySpawners = CombatEncounterDescriptor.Instance.CombatEncounterData.FriendlySpawners;
            for (var i = 0; i < friendlySpawners.Count; i++)
            {
                var info = new SpawnerInfo
                {
                    Team = TeamType.Player,
                    Index = i,
                };

                combatEncounter.CreateSpawner(info);
            }

            PlayerController.Instance.Utilities.CreateUtilityModifiers();

            var bossBattle = BossBattleManager.Instance;
            if (bossBattle != null)
            {
                // The boss battle's own setup is awaited before the delay so it is done before the
                // transition-in complete event fires.
                yield return StartCoroutine(bossBattle.Init());
            }

            // Fixed three-second hold standing in for the intro that dev runs skip.
            yield return new WaitForSeconds(3.0f);

            if (CombatEncounter.Instance != null && CombatEncounter.OnTransitionInComplete != null)
            {
                CombatEncounter.OnTransitionInComplete(CombatEncounter.Instance);
            }

            CompleteStartup();
        }
    }

    /// <summary>
    /// Starts the dealer animation and the enter-combat card camera, then runs TriggerWormhole
    /// alongside AnimateCards. The local flag, captured by the callback, holds this coroutine until
    /// the wormhole transition has finished even if the cards land first. The InfiniteCombatIntro
    /// cheat replays the whole sequence by restarting this coroutine from inside itself after a
    /// reset.
    /// </summary>
    private IEnumerator AnimateCardsIntoWormhole()
    {
        Dealer.Instance.PlayAnimation(Dealer.Animation.CombatIntro);

        var cardCamera = CardCamera.Instance;
        var enterCombatCamera = cardCamera.EnterCombatCamera;
        cardCamera.Add(enterCombatCamera);
        enterCombatCamera.Interpolator.Play(DeckManager.Instance.CombatIntroContainer.transform);

        var waitingForWormhole = true;
        StartCoroutine(TriggerWormhole(() =>
        {
            waitingForWormhole = false;
        }));

        yield return StartCoroutine(AnimateCards());

        while (waitingForWormhole)
        {
            yield return null;
        }

        // Debug loop: shows the wormhole for five seconds, puts the cards back, drops the camera,
        // waits four seconds, and then restarts the intro.
        if (DebugMenu_Cheats.InfiniteCombatIntro)
        {
            yield return StartCoroutine(UI3D.Instance.FadeMeshWormholeIn());

            foreach (var card in DeckManager.Instance.EncounterContainer.Cards)
            {
                card.TriggerEffect("combat_portal_stop");
            }

            yield return new WaitForSeconds(5f);

            yield return StartCoroutine(UI3D.Instance.FadeMeshWormholeOut(UI3D.Instance.UICameraFade));

            ResetCards();

            CardCamera.Instance.Remove(enterCombatCamera, 0.0f);

            yield return new WaitForSeconds(4f);

            yield return StartCoroutine(AnimateCardsIntoWormhole());
        }
    }

    /// <summary>
    /// Sorts the table cards into encounter, left (display, friendly and the health card), right
    /// (enemy) and equipment groups, plus at most one feature card. It sets up the wormhole with
    /// the cards gathered in allCards, then flies the groups in a fixed order. The encounter group
    /// is awaited, then a pause; the feature card runs alongside the left group; the right and
    /// equipment groups follow one after the other.
    /// </summary>
    private IEnumerator AnimateCards()
    {
        var deckManager = DeckManager.Instance;
        var allCards = new List<Card>();

        var encounterCards = new List<Card>();
        encounterCards.AddRange(deckManager.EncounterContainer.Cards);
        allCards.AddRange(encounterCards);

        var leftCards = new List<Card>();
        leftCards.AddRange(deckManager.DisplayContainer.Cards);
        leftCards.AddRange(deckManager.FriendlyContainer.Cards);
        // The health card is taken out of the stat hand so it can fly with the left group.
        // ResetCards deals it back into the hidden stat hand container afterwards.
        deckManager.StatHand.Container.RemoveCard(deckManager.StatHand.HealthCard);
        leftCards.Add(deckManager.StatHand.HealthCard);
        allCards.Add(deckManager.StatHand.HealthCard);
        deckManager.StatHand.HideHand();

        var rightCards = new List<Card>();
        rightCards.AddRange(deckManager.EnemyContainer.Cards);
        // Stops at the first Brimstone enemy card; one is enough to switch the wormhole style
        // below.
        var hasBrimstone = false;
        foreach (var encounterCard in deckManager.EnemyContainer.Cards)
        {
            if (encounterCard.Rarity == CardRarity.Brimstone)
            {
                hasBrimstone = true;
                break;
            }
        }
        allCards.AddRange(rightCards);

        // Cards are removed from their containers here, and the same cards are recorded so
        // ResetCards can return them to their last container.
        m_equipmentCardsToReset = new List<Card>();

        m_equipmentCards = new List<Card>();
        AddEquipment(Equipment.EquipmentType.Weapon, ref m_equipmentCards);
        AddEquipment(Equipment.EquipmentType.Shield, ref m_equipmentCards);
        AddEquipment(Equipment.EquipmentType.Armour, ref m_equipmentCards);
        AddEquipment(Equipment.EquipmentType.Helm, ref m_equipmentCards);
        AddEquipment(Equipment.EquipmentType.Artifact, ref m_equipmentCards);
        for (var i = 0; i < m_equipmentCards.Count; ++i)
        {
            var card = m_equipmentCards[i];
            if (card.Container != null)
            {
                m_equipmentCardsToReset.Add(card);
                card.Container.RemoveCard(card);
            }
        }
        allCards.AddRange(m_equipmentCards);

        // An intro equipment card takes precedence over a spawner card. The spawner card is
        // removed from whichever side list holds it so it does not fly twice, and that side picks
        // the showcase flight path. When it is in neither list, introFlightPath stays null.
        var featureCards  = new List<Card>();
        FlightPath introFlightPath = null;
        if (m_introEquipment != null)
        {
            featureCards.Add(m_introEquipment);
            if (m_introEquipment.Container != null)
            {
                m_equipmentCardsToReset.Add(m_introEquipment);
                m_introEquipment.Container.RemoveCard(m_introEquipment);
            }
            introFlightPath = m_equipmentFlightPath;
        }
        else if (m_introSpawnerCard != null)
        {
            featureCards.Add(m_introSpawnerCard);
            if (leftCards.Remove(m_introSpawnerCard)) introFlightPath = m_leftShowcaseFlightPath;
            else if (rightCards.Remove(m_introSpawnerCard)) introFlightPath = m_rightShowcaseFlightPath;
        }

        allCards.AddRange(featureCards);
        var wormholeStyle = MeshWormhole.WormholeStyle.Default;
        // Brimstone style is used when either the current encounter card or any enemy card is
        // Brimstone.
        if (Encounter.Instance.Card.Rarity == CardRarity.Brimstone || hasBrimstone)
        {
            wormholeStyle = MeshWormhole.WormholeStyle.Brimstone;
        }

        // The wormhole gets its own copy of the card list, and the first feature card or null.
        UI3D.Instance.Wormhole.Setup(new List<Card>(allCards), featureCards.Count > 0 ? featureCards[0] : null,
            MeshWormhole.WormholeDestination.Combat,
            wormholeStyle);

        // Each ArrangeCard call waits CardSplitTime per card. With the defaults, 3 encounter cards
        // hold this step for 1.2 s, followed by the 0.5 s pause before the other groups begin.
        yield return StartCoroutine(ArrangeCard(encounterCards, allCards,
            deckManager.CombatIntroContainer.transform, deckManager.CombatIntroContainer.Layout,
            m_transitionTimes.EncounterFlightTime, m_encounterFlightPath, "wormhole_start_fast"));

        yield return new WaitForSeconds(m_transitionTimes.EncounterPauseTime);

        // Not awaited, so the feature card flies at the same time as the left group. With no
        // feature card the coroutine ends at once.
        StartCoroutine(ArrangeCard(featureCards, allCards,
            deckManager.CombatIntroContainer.transform, deckManager.CombatIntroContainer.Layout,
            m_transitionTimes.FeatureTime, introFlightPath, "wormhole_start_showcase"));

        yield return StartCoroutine(ArrangeCard(leftCards, allCards,
            deckManager.CombatIntroContainer.transform, deckManager.CombatIntroContainer.Layout,
            m_transitionTimes.LeftTime, m_leftFlightPath, "wormhole_start_fast"));

        yield return StartCoroutine(ArrangeCard(rightCards, allCards,
            deckManager.CombatIntroContainer.transform, deckManager.CombatIntroContainer.Layout,
            m_transitionTimes.RightTime, m_rightFlightPath, "wormhole_start_fast"));

        // The equipment group reuses RightTime as its flight duration.
        yield return StartCoroutine(ArrangeCard(m_equipmentCards, allCards,
            deckManager.CombatIntroContainer.transform, deckManager.CombatIntroContainer.Layout,
            m_transitionTimes.RightTime, m_equipmentFlightPath, "wormhole_start_fast"));
    }

    /// <summary>
    /// Adds the card equipped in the given slot, skipping empty slots and the card already chosen
    /// as intro equipment.
    /// </summary>
    private void AddEquipment(Equipment.EquipmentType a_type, ref List<Card> a_equipmentList)
    {
        var equipment = Inventory.GetEquippedCard(Player.Instance.InventoryData, a_type);
        if (equipment != null && equipment != m_introEquipment)
        {
            a_equipmentList.Add(equipment);
        }
    }

    /// <summary>
    /// Turns on the caravan-off lighting preset and starts the portal effect on the encounter
    /// cards. It then waits WormholeDelay plus one second of Unity time before running the wormhole
    /// transition, and signals the caller only when that transition's coroutine ends.
    /// </summary>
    private IEnumerator TriggerWormhole(Action a_callback)
    {
        LightingManager.Instance.Preset_CaravanOff.TriggerOn();
        foreach (var card in DeckManager.Instance.EncounterContainer.Cards)
        {
            card.TriggerEffect("combat_portal_start");
        }

        yield return new WaitForSeconds(m_transitionTimes.WormholeDelay);

        yield return new WaitForSeconds(1.0f);

        yield return StartCoroutine(UI3D.Instance.BeginWormholeTransition(MeshWormhole.Direction.In, UI3D.Instance.UICameraFade));

        a_callback?.Invoke();
    }

    /// <summary>
    /// Sends the cards one at a time into the given container transform and layout. Each card fires
    /// its start effect as it leaves and "wormhole_arrive" from the arrange callback when it lands.
    /// The per-iteration card variable makes each callback trigger its own card. new WaitForSeconds
    /// here is Unity's type, so the stagger is not shortened by m_skip. An empty list ends with no
    /// wait.
    /// </summary>
    private IEnumerator ArrangeCard(List<Card> a_cards, List<Card> a_allCards, Transform a_parent, CardContainerLayout a_layout, float a_duration, FlightPath a_flightPath, string a_wormholeStartEffect)
    {
        for (int i = 0; i < a_cards.Count; i++)
        {
            var card = a_cards[i];
            var data                 = new CardContainer.ArrangeData
            {
                Card = card,
                Cards = a_allCards,
                Parent = a_parent,
                Layout = a_layout,
                Duration = a_duration,
                FlightPath = a_flightPath,
                Callback = (c, cc, t) =>
                {
                    card.TriggerEffect("wormhole_arrive");
                }
            };

            // A null or empty effect name means no start effect is triggered.
            if (!string.IsNullOrEmpty(a_wormholeStartEffect))
            {
                card.TriggerEffect(a_wormholeStartEffect);
            }
            CardContainer.ArrangeCard(data);

            yield return new WaitForSeconds(m_transitionTimes.CardSplitTime);
        }
    }

    /// <summary>
    /// Undoes the card flight once the level is shown. In normal runs it repositions each table
    /// container, returns encounter cards to their revealed look with the portal effect stopped,
    /// deals the health card into the hidden stat container at index 0 with no animation, and
    /// re-adds the removed equipment cards. In every run it then hides the decks and spreads.
    /// </summary>
    private void ResetCards()
    {
        LightingManager.Instance.Preset_CaravanOff.TriggerOff();
        var deckManager = DeckManager.Instance;
        if (false == Game.IsDevRun)
        {
            deckManager.EncounterContainer.RepositionCards();
            for (var i = 0; i < deckManager.EncounterContainer.Cards.Count; i++)
            {
                var encounterCard = deckManager.EncounterContainer.Cards[i] as EncounterCard;
                if (encounterCard != null)
                {
                    encounterCard.UpdateRevealedAppearance();
                    encounterCard.TriggerEffect("combat_portal_stop");
                }
            }
            deckManager.FriendlyContainer.RepositionCards();
            deckManager.EnemyContainer.RepositionCards();
            deckManager.DisplayContainer.RepositionCards();

            deckManager.StatHand.Container.RepositionCards();
            var data = new Card.DealData
            {
                Card = deckManager.StatHand.HealthCard,
                Index = 0,
                Duration = 0.0f
            };

            deckManager.StatHand.HiddenContainer.AddCard(data);
            deckManager.StatHand.HiddenContainer.RepositionCards();

            // Only the infinite intro cheat shows the stat hand again, because the loop needs the
            // table restored before replaying.
            if (DebugMenu_Cheats.InfiniteCombatIntro)
            {
                deckManager.StatHand.ShowHand();
            }

            if (m_equipmentCardsToReset != null)
            {
                // The distinct container list means a container that gets back several cards is
                // repositioned only once, after all its cards are added.
                var cardContainers = new List<CardContainer>();
                for (var i = 0; i < m_equipmentCardsToReset.Count; i++)
                {
                    var card = m_equipmentCardsToReset[i];
                    var container = card.LastContainer.Container;
                    if (!cardContainers.Contains(container))
                    {
                        cardContainers.Add(container);
                    }
                    // An index equal to the current card count appends each returned card at the
                    // end of its last container, with zero duration.
                    data = new Card.DealData
                    {
                        Card = card,
                        Index = container.Cards.Count,
                        Duration = 0.0f
                    };

                    container.AddCard(data);
                }

                for (var i = 0; i < cardContainers.Count; ++i)
                {
                    cardContainers[i].RepositionCards();
                }

                // Cleared so a later ResetCards call does not add the same cards a second time.
                m_equipmentCardsToReset.Clear();
            }
        }

        DeckManager.Instance.HideDecksAndSpreads(true);
    }

    private void DoInitLevelComplete()
    {
        StartCoroutine(OnInitLevelComplete());
    }

    /// <summary>
    /// Posting the spawn stimulus on the player actor leads to the ActionSpawn that
    /// LevelTransition_Player waits for, so it must be posted before LevelTransition runs.
    /// </summary>
    private IEnumerator OnInitLevelComplete()
    {
        var playerActor = PlayerController.Instance.GetComponent<Actor>();
        playerActor.PostStimulus(new StimulusSpawn());

        yield return StartCoroutine(LevelTransition());
        
        CompleteStartup();
    }

    /// <summary>
    /// The startup hook runs before the state switch, so its work is done before
    /// GameState_Level_Play is entered.
    /// </summary>
    private void CompleteStartup()
    {
        if (OnStartupComplete != null)
        {
            OnStartupComplete();
        }

        Game.Instance.SetActiveGameState<GameState_Level_Play>();
    }

    /// <summary>
    /// Loads the combat scene and the player. The vsync override is on for the whole load and
    /// switched off at the end. The wormhole card animation plays first in normal runs, so the
    /// scene preload only begins after it completes.
    /// </summary>
    private IEnumerator LoadLevel()
    {
        VsyncManager.SyncToRefreshOverrride = true;
        CombatEffect.CanProcess = true;
        m_skip = false;

        // Both times start here for dev runs; normal runs take startTime again after the wormhole
        // animation.
        var startTime = Time.realtimeSinceStartup;
        var endTime = Time.realtimeSinceStartup;

        AssetBundleLoadAssetOperation playerControllerLoadOp;
        
        if (false == Game.IsDevRun)
        {
            yield return StartCoroutine(AnimateCardsIntoWormhole());
            
            // Preloads the scene from the current scene data. UI models are hidden and the caravan
            // environment object is switched off before the scene is allowed to activate.
            var sceneLoadOperation = LevelManager.Instance.PreLoadLevelAsync(m_sceneData.Scene, true, false);
            var uiModels = UIModels.Instance;
            if (uiModels)
            {
                uiModels.Hide();
            }

            startTime = Time.realtimeSinceStartup;

            if (CaravanEnvironmentStateManager.Instance != null)
            {
                CaravanEnvironmentStateManager.Instance.gameObject.SetActive(false);
            }

            if (sceneLoadOperation != null)
            {
                sceneLoadOperation.AllowSceneActivation = true;
            }
            yield return sceneLoadOperation;

            // The player controller load starts after the scene load and runs while the card table
            // is unloaded; it is awaited near the end.
            playerControllerLoadOp = Player.Instance.LoadPlayerControllerAsync();
            yield return CardTableLoader.Instance.UnLoad();

            // Makes the newly loaded scene the active one by matching LevelManager's last loaded
            // name. Nothing changes when no loaded scene has that name.
            for (var i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; ++i)
            {
                var scene = UnityEngine.SceneManagement.SceneManager.GetSceneAt(i);
                if (scene.name == LevelManager.Instance.LastLoadedSceneName)
                {
                    UnityEngine.SceneManagement.SceneManager.SetActiveScene(scene);
                    break;
                }
            }

            // With the wormhole mesh shown, hover is cleared and the action lights replace the
            // default lights.
            yield return StartCoroutine(UI3D.Instance.FadeMeshWormholeIn());
            UISelection.TryClearHover(this);

            var defaultLightGroup = UI3D.Instance.DefaultLights;
            var actionLightGroup = UI3D.Instance.ActionLights;
            actionLightGroup.gameObject.SetActive(true);
            if (defaultLightGroup != null)
            {
                defaultLightGroup.gameObject.SetActive(false);
            }


            // The 3D UI cameras are swapped only when the card table audio listener is assigned.
            if (m_cardTableAudioListener != null)
            {
                m_cardTable3DUICamera.gameObject.SetActive(false);
                m_combat3DUICamera.gameObject.SetActive(true);
            }

            if (CardCamera.Instance)
            {
                CardCamera.Instance.Remove(CardCamera.Instance.EnterCombatCamera);
            }
        }
        else
        {
            playerControllerLoadOp = Player.Instance.LoadPlayerControllerAsync();
        }
        // Created in both runs. In normal runs the camera stays disabled until LevelTransition
        // enables it one end-of-frame after the intro camera is in place.
        Player.Instance.InstantiatePlayerCamera();

        if (false == Game.IsDevRun)
        {
            PlayerCamera.Instance.Camera.enabled = false;
        }

        if (false == Game.IsDevRun && CardCamera.Instance)
        {
            CardCamera.Instance.UsePlayerCamera = true;
        }

        yield return null;

        // Started early and only awaited after the additive levels, so it overlaps the rest of the
        // setup.
        AssetBundleLoadAssetOperation questPrefabLoadOp = null;
        if (LoadQuestPrefab != null)
        {
            questPrefabLoadOp = LoadQuestPrefab();
        }

        // Dev runs set the environment here; normal runs set it in LevelTransition after the
        // spawners exist.
        if (Game.IsDevRun)
        {
            yield return StartCoroutine(SetUpLevelEnvironmentState());
        }

        yield return null;

        // A frame is yielded between creating singletons and loading additive levels, and again
        // after, before the load time is recorded.
        var levelSettings = LevelManager.Instance.CurrentLevel.LevelSettings;

        levelSettings.InstantiateSingletons();
        levelSettings.InstantiateGlobalSingletons();

        yield return null;

        levelSettings.LoadAdditiveLevels();

        yield return null;

        endTime = Time.realtimeSinceStartup;

        s_lastLevelLoadTime = endTime - startTime;
        s_lastLevelLoadedName = LevelManager.Instance.LastLoadedSceneName;

        // When the quest prefab loaded, its LevelProp is handed to the level as the encounter
        // object.
        if (questPrefabLoadOp != null)
        {
            yield return questPrefabLoadOp;

            var prop = questPrefabLoadOp.GetAsset<LevelProp>();
            Level.Instance.InstantiateEncounterObject(prop);
        }

        // The controller prefab and the customisation cache must both be ready before the player
        // controller is instantiated.
        yield return playerControllerLoadOp;

        var playerControllerPrefab = playerControllerLoadOp.GetAsset<GameObject>().GetComponent<PlayerController>();

        yield return StartCoroutine(Player.Instance.Customisation.WaitForCache());

        Player.Instance.InstantiatePlayerController(playerControllerPrefab);
        VsyncManager.SyncToRefreshOverrride = false;
    }

    // Set up the state of the environment according to the environment settings in the level etc.
    private IEnumerator SetUpLevelEnvironmentState()
    {
        // State precedence: an explicit type from the scene data, then a random state when the
        // scene data asks for one, otherwise the first state; null scene data also gives the first
        // state. The faction comes from GetEnvironmentFaction or falls back to None. The coroutine
        // then waits until any additive environment state has finished loading.
        if (EnvironmentStateManager.Instance != null)
        {
            EnvironmentStateFaction? environmentFaction = null;
            if (GetEnvironmentFaction != null)
            {
                environmentFaction = GetEnvironmentFaction();
            }

            if (m_sceneData != null && m_sceneData.EnvironmentStateType != EnvironmentStateType.None)
            {
                EnvironmentStateManager.Instance.ChangeState(m_sceneData.EnvironmentStateType);
            }
            else if (m_sceneData != null && m_sceneData.RandomEnvironmentStateType)
            {
                EnvironmentStateManager.Instance.SetRandomState();
            }
            else
            {
                EnvironmentStateManager.Instance.SetFirstState();
            }

            if (environmentFaction.HasValue)
            {
                EnvironmentStateManager.Instance.ChangeFaction(environmentFaction.Value);
            }
            else
            {
                EnvironmentStateManager.Instance.ChangeFaction(EnvironmentStateFaction.None);
            }

            while (EnvironmentStateManager.Instance.IsLoadingAdditiveState)
            {
                yield return null;
            }
        }
        else
        {
            Debug.LogWarning("Could not set envrionment state, as no EnvironmentStateManager could be found.");
        }
    }

    // playing new ideal opening to combat
    private IEnumerator LevelTransition()
    {
        // Runs the level intro after loading. It creates spawners with the showcased card first,
        // places and plays the intro camera, and optionally shows a title and waits for input. It
        // then pops menus, fades, stops spawn animations, records the intro as played, raises the
        // spawn flags and gives input back. Trap levels skip the showcase, world darkening and the
        // player spawn light.
        m_waitForShowCase = false;
        m_waitingForIntroInput = false;

        var isTrapLevel = LevelManager.Instance.CurrentLevel.IsTrapLevel;
        var menuManager = MenuManager.Instance;
        // The control tutorial prefab is looked up now, for the active device and whether it is a
        // controller, and shown near the end if it asks to be.
        var controllerDialoguePrefab    = menuManager.GetControlTutorialPrefab(InControl.InputManager.ActiveDevice, Fentera.InputManager.ActiveDeviceClass == InControl.InputDeviceClass.Controller);

        if (isTrapLevel == false)
        {
            PlayerCamera.Instance.gameObject.GetComponent<WorldDarken>().enabled = true;
        }

        // Attached at the player spawn's origin. Near the end of the transition it is faded to
        // full strength while world darken fades out.
        WorldDarkenLight playerSpawnLight = null;
        if (isTrapLevel == false)
        {
            var go = new GameObject("Player Spawn Darkening Light");
            go.transform.parent = LevelManager.Instance.CurrentLevel.PlayerSpawn;
            go.transform.localPosition = Vector3.zero;
            playerSpawnLight = go.AddComponent<WorldDarkenLight>();
        }

        var selectableGroup = GetComponent<UISelectableGroup>();

        // The group is locked only when it could be set as the current group; otherwise the skip
        // object's action is left alone.
        if (UISelection.TrySetGroup(selectableGroup))
        {
            UISelection.LockGroup(selectableGroup, null);
            m_skipObject.GetComponent<UISelectable>().SelectAction = null;
        }

        // Sun shafts are turned off during the intro and restored to their earlier state once the
        // camera blend ends.
        var sunShafts = PlayerCamera.Instance.GetComponent<SunShafts>();
        bool sunShaftOriginalState = false;
        if (sunShafts != null)
        {
            sunShaftOriginalState = sunShafts.enabled;
            sunShafts.enabled = false;
        }

        yield return null;

        m_introTransform = null;

        var wormHoleCamera = m_introCameras.wormholeNormal;
        AnimatedCamera unitCamera = null;
        ShowCaseLightRig lightRig = null;

        // Groups the encounter's combat spawner cards by team, keeping their order; the order sets
        // each spawner's index.
        var spawnerCardsByTeam = new Dictionary<TeamType, List<SpawnerCard>>();
        foreach (var spawnerCard in Encounter.CombatSpawnerCards)
        {
            if (!spawnerCardsByTeam.ContainsKey(spawnerCard.Team))
            {
                spawnerCardsByTeam.Add(spawnerCard.Team, new List<SpawnerCard>());
            }
            spawnerCardsByTeam[spawnerCard.Team].Add(spawnerCard);
        }


        // Trap levels clear every intro choice, use the level's own intro camera when it has one,
        // and load the trap music.
        if (isTrapLevel)
        {
            m_playingIntroId        = null;
            m_introEquipment        = null;
            m_introSpawnerCard      = null;
            m_introAIRef            = null;

            var introCamera = LevelManager.Instance.CurrentLevel.IntroCamera;

            if (introCamera != null)
            {
                wormHoleCamera = introCamera;
            }

            EncounterMusicManager.Instance.LoadMusic(EncounterMusicManager.Instance.TrapDefault, true);
        }
        else
        {
            // The friendly intensity is the default, replaced by the enemy intensity when an enemy
            // spawner is showcased.
            WorldDarken.Instance.FadeIntensity = m_worldDarkenFadeIntensity.friendly;

            switch (m_showcaseType)
            {
                case ShowcaseType.None:
                    break;

                case ShowcaseType.Boss:
                case ShowcaseType.Spawner:
                    if (m_introSpawnerCard != null)
                    {
                        if (m_introSpawnerCard.Team == TeamType.Enemy)
                        {
                            WorldDarken.Instance.FadeIntensity = m_worldDarkenFadeIntensity.enemy;
                        }

                        // The AI intro definition gives the camera and rig, with fallbacks when
                        // either is null. The chosen camera becomes the camera to instantiate, and
                        // unitCamera is cleared because it is not used separately afterwards.
                        SetIntroVariables(m_introAIRef, out unitCamera, out lightRig);

                        if (unitCamera == null)
                        {
                            unitCamera = m_introCameras.spawnerFallback;
                        }

                        wormHoleCamera = unitCamera;
                        unitCamera = null;

                        if (lightRig == null)
                        {
                            lightRig = m_introCameras.defaultLightRig;
                        }
                    }
                    break;

                case ShowcaseType.Equipment:
                    if (m_introEquipment != null)
                    {
                        // Picks camera, rig and player spawn animation by equipment category. The
                        // equipment's own intro definition, when present, can override the camera
                        // and rig one at a time.
                        SetIntroVariables(m_introEquipment, ref unitCamera, ref m_playerShowCaseAnim, ref lightRig);

                        wormHoleCamera = unitCamera;
                        unitCamera = null;

                        var break_out = m_introEquipment.Equipment.ResolveIntro();

                        if (break_out != null)
                        {
                            break_out.GetVariables(m_introEquipment, out var cam, out var rig);

                            if (cam != null)
                            {
                                wormHoleCamera = cam;
                            }

                            if (rig != null)
                            {
                                lightRig = rig;
                            }
                        }

                        // The player's running spawn action is told to use the showcase spawn
                        // animations.
                        var playerActor = PlayerController.Instance.GetComponent<Actor>();
                        var spawnAction = playerActor.GetRunningAction<ActionSpawn>();
                        spawnAction.SetSpawnAnims();
                    }
                    break;
            }

            // Combat music defaults to CombatDefault unless the showcased AI has its own non-empty
            // music.
            var music = EncounterMusicManager.Instance.CombatDefault;

            if (m_introAIRef != null && !string.IsNullOrEmpty(m_introAIRef.Music))
            {
                music = m_introAIRef.Music;
            }

            EncounterMusicManager.Instance.LoadMusic(music, true);
        }

        var spawnerInfos = new List<SpawnerInfo>();
        foreach (var spawnerCardsForTeam in spawnerCardsByTeam)
        {
            var infos = new List<SpawnerInfo>();
            var cards = spawnerCardsForTeam.Value;
            for (var i = 0; i < cards.Count; i++)
            {
                var card = cards[i];
                infos.Add(new SpawnerInfo
                    {
                        Card  = card,
                        Team  = spawnerCardsForTeam.Key,
                        Index = i
                    }
                );
            }

            // Moving the intro card's info to the front gives it location index 0 within its team,
            // so it spawns at that team's first location.
            if (m_introSpawnerCard != null && cards.Contains(m_introSpawnerCard))
            {
                for (var i = 0; i < infos.Count; i++)
                {
                    var info = infos[i];
                    if (info.Card == m_introSpawnerCard)
                    {
                        infos.Remove(info);
                        infos.Insert(0, info);
                        break;
                    }
                }
            }

            // Location indices are renumbered after the move. For example, with cards A, B, C and
            // intro card C, the order becomes C, A, B with locations 0, 1, 2, while Index keeps
            // each card's original 2, 0, 1.
            for (var i = 0; i < infos.Count; i++)
            {
                infos[i].LocationIndex = i;
            }

            spawnerInfos.AddRange(infos);
        }

        // The spawners must exist before the intro camera and light rig can be parented to the
        // returned transform.
        m_introTransform = CreateSpawners(spawnerInfos, m_introSpawnerCard);

        if (m_playingIntroId != null)
        {
            Debug.Log($"Playing intro showcase moment id '{m_playingIntroId}'");
        } 
        else
        {
            Debug.Log("No intro showcase - playing default combat intro");
        }

        // The rig is placed under the intro transform or the player spawn, after that root is
        // clamped onto the nav mesh. It stays hidden unless an equipment card is showcased;
        // OnShowCaseTitle or OnShowCaseLightRig reveal it later.
        m_introLightRigInstance = null;
        if (lightRig != null)
        {
            var root = (m_introTransform != null) ? m_introTransform : LevelManager.Instance.CurrentLevel.PlayerSpawn;
            PhysicsUtils.ClampTransformYToNavMesh(root);
            m_introLightRigInstance = ObjectUtils.Instantiate(lightRig, root);
            if (m_introEquipment == null)
            {
                m_introLightRigInstance.gameObject.SetActive(false);
                m_introLightRigInstance.Hide();
            }
        }

        // The environment is set after the spawners and before the wormhole fades out, so the
        // level looks right when first revealed.
        yield return StartCoroutine(SetUpLevelEnvironmentState());

        yield return StartCoroutine(UI3D.Instance.FadeMeshWormholeOut(PlayerCamera.Instance.CameraFadeComponent));

        // Cards are put back while the wormhole has just faded out through the player camera's
        // fade component.
        ResetCards();

        // Parenting is skipped only for a trap level with its own intro camera, which keeps its
        // authored placement. Otherwise the camera instance is zeroed under the intro transform or
        // the player spawn.
        bool parentIntroCam    = isTrapLevel == false || wormHoleCamera == m_introCameras.wormholeNormal;
        var introCamInstance   = Instantiate(wormHoleCamera);

        if (parentIntroCam)
        {
            introCamInstance.transform.parent = (m_introTransform != null) ? m_introTransform : LevelManager.Instance.CurrentLevel.PlayerSpawn;
            introCamInstance.transform.localPosition = Vector3.zero;
            introCamInstance.transform.localRotation = Quaternion.identity;
        }

        // Play gets this object, so the camera can use Skip, CanProceed and the skippable wait.
        StartCoroutine(introCamInstance.Play(this));

        if (parentIntroCam)
        {
            PhysicsUtils.ClampTransformYToNavMesh(introCamInstance.transform.parent);
        }

        // The player camera blends from the intro camera instance, cutting straight in because
        // InstantBlend is set.
        PlayerCamera.Instance.SetBlendFrom(introCamInstance);
        PlayerCamera.Instance.InstantBlend = true;

        // Absolute time for the showcase spawn. For example, Time.time 10 with
        // UnitAnimationStartTime 2 raises StartShowCaseSpawn on the first loop frame at or after
        // 12.
        float unitStartTime = Time.time + introCamInstance.UnitAnimationStartTime;

        // The title and light rig reveal are scheduled with Invoke only when the camera gives a
        // positive time. Both are cancelled at the end so neither fires late.
        if (introCamInstance.ShowTitleTime > 0.0f)
        {
            Invoke(nameof(OnShowCaseTitle), introCamInstance.ShowTitleTime);
        }

        if (introCamInstance.ShowLightRigTime > 0.0f)
        {
            Invoke(nameof(OnShowCaseLightRig), introCamInstance.ShowLightRigTime);
        }

        // On non-trap levels without the camera's own focal override, the player camera focuses on
        // the intro camera's parent until input is returned.
        bool overrideFocalTransform = (isTrapLevel == false && introCamInstance.HasFocalOverride == false);

        if (overrideFocalTransform == true)
        {
            PlayerCamera.Instance.FocalPointTransformOverride = !parentIntroCam ? introCamInstance.transform : introCamInstance.transform.parent;
        }

        if (CombatEncounter.Instance != null && CombatEncounter.OnTransitionIn != null)
        {
            CombatEncounter.OnTransitionIn(CombatEncounter.Instance);
        }

        // A zero start time means the unit animation starts with the camera, so the spawn flag is
        // raised straight away.
        if (introCamInstance != null && introCamInstance.UnitAnimationStartTime == 0f)
        {
            m_startShowCaseSpawn = true;
        }

        // The player camera is enabled only after the intro camera has been placed and blending
        // set up for a full frame.
        yield return new WaitForEndOfFrame();

        PlayerCamera.Instance.Camera.enabled = true;

        yield return StartCoroutine(LevelTransition_Player());

        // When a title is due, the loop waits for showcase input as well as for the clip.
        // OnShowCaseTitle raises the wait again when it fires, and OnShowcaseInput clears it.
        if (introCamInstance != null)
        {
            m_waitingForIntroInput = introCamInstance.ShowTitleTime > 0.0f;

            m_waitForShowCase = m_waitingForIntroInput;

            while (introCamInstance.AnimationClipPlaying || m_waitingForIntroInput)
            {
                if (!m_startShowCaseSpawn)
                {
                    if (Time.time >= unitStartTime)
                    {
                        m_startShowCaseSpawn = true;
                    }
                }

                yield return null;
            }
        }

        // The showcase menu is popped only if the title callback pushed it; the pop is retried
        // every frame until it succeeds.
        if (m_showcaseMenuTriggered == true)
        {
            m_uiShowcase.HideInput();

            while (!MenuManager.Instance.Pop(m_showcaseMenu.Priority))
            {
                yield return null;
            }

            m_uiShowcase.ResetShowcase();
        }

        // In normal runs the level-in menu's primary stack is popped and the play menu pushed,
        // each retried until MenuManager accepts.
        if (false == Game.IsDevRun)
        {
            while (!MenuManager.Instance.Pop(MenuManager.StackPriority.Primary))
            {
                yield return null;
            }

            while (!MenuManager.Instance.Push(m_playMenu))
            {
                yield return null;
            }
        }

        // A showcase intro is one with an intro id or a showcased spawner card, and only these get
        // the fades to and from black.
        var isShowCaseIntro = !string.IsNullOrEmpty(m_playingIntroId) || m_introSpawnerCard != null;

        if (isShowCaseIntro)
        {
            // FadeToBlack returns its duration, which is added to the current time so the loop
            // waits for the fade to finish.
            var fadeTime = Time.time + UI3D.Instance.FadeToBlack();

            while (Time.time < fadeTime)
            {
                yield return null;
            }

            m_waitForShowCase = false;
        }

        // Raised here in case the loop ended before the unit start time was reached.
        m_startShowCaseSpawn = true;

        m_introAIRef = null;
        m_introEquipment = null;

        // Waits for the camera blend to finish before restoring sun shafts and stopping spawn
        // animations.
        while (PlayerCamera.Instance.IsActiveCameraBlending)
        {
            yield return null;
        }

        if (sunShafts != null)
        {
            sunShafts.enabled = sunShaftOriginalState;
        }

        // An equipment showcase stops the player's spawn animation; any other showcase stops every
        // running AI spawn action.
        if (!string.IsNullOrEmpty(m_playerShowCaseAnim))
        {
            StopPlayerSpawn();
        }
        else if (isShowCaseIntro)
        {
            StopAISpawn();
        }

        yield return null;

        if (m_introLightRigInstance != null)
        {
            ObjectUtils.Destroy(m_introLightRigInstance.gameObject);
            m_introLightRigInstance = null;
        }

        if (isTrapLevel == false)
        {
            playerSpawnLight.StartCoroutine(playerSpawnLight.FadeTo(1.0f, 30.0f));

            if (WorldDarken.Instance)
            {
                WorldDarken.Instance.StartCoroutine(WorldDarken.Instance.FadeOut(1.5f));
            }
        }

        // Marks the intro as played in the profile key data, so GetIntroId returns null for it
        // next time unless a rule bypasses the check.
        var keyData = ProfileManager.Instance.Profile.KeyData;

        if (string.IsNullOrEmpty(m_playingIntroId) == false)
        {
            Debug.Log($"Recording intro showcase moment id '{m_playingIntroId}' as played");

            RecordPlayedIntro(keyData, m_playingIntroId);
        }

        m_playingIntroId = null;

        m_startSpawn = true;

        // Geometry used only during the transition is switched off before the fade back.
        TransitionOnlyGeometry.SetActive(false);

        if (isShowCaseIntro)
        {
            // Waits a quarter second less than the fade back from black. For example, a returned
            // duration of 1.0 lets the coroutine move on after 0.75 s.
            var fadeTime = Time.time + UI3D.Instance.FadeToBlack(false) - 0.25f;
            while (Time.time < fadeTime)
            {
                yield return null;
            }
        }

        if (CombatEncounter.Instance != null && CombatEncounter.OnTransitionInComplete != null)
        {
            CombatEncounter.OnTransitionInComplete(CombatEncounter.Instance);
        }

        yield return new WaitForSeconds(1f);

        // The dialogue stack is read before the tutorial is shown. The loop below waits until it
        // is empty, so combat input stays off while a controller dialogue is open.
        var dialogueStack = menuManager.GetStack(MenuManager.StackPriority.Dialogue);

        if (controllerDialoguePrefab != null 
            && (controllerDialoguePrefab.UIPrefab as UIDynamicControllerDialogue).ShouldShow)
        {

            yield return new WaitForSeconds(0.4f);

            CombatEncounter.Instance.AllowInput = false;
            Dialogue.Show(controllerDialoguePrefab);
        }

        while (dialogueStack.Stack.Count > 0)
        {
            yield return null;
        }

        EncounterMusicManager.Instance.StartCombatMusic();

        // Input and selection are given back only after the dialogues close and the combat music
        // starts.
        CombatEncounter.Instance.AllowInput = true;
        UISelection.UnlockGroup(selectableGroup);
        UISelection.TryClearHover(selectableGroup);
        UISelection.BlockSelection(this);

        if (Voice.Instance != null)
        {
            Voice.Instance.PostTrigger(Voice.Trigger.CombatStart);
        }

        if (overrideFocalTransform == true)
        {
            PlayerCamera.Instance.FocalPointTransformOverride = null;
        }

        m_introSpawnerCard = null;

        // Cancels any title or light rig callback still pending, for example when the clip ended
        // before the scheduled time.
        CancelInvoke(nameof(OnShowCaseTitle));
        CancelInvoke(nameof(OnShowCaseLightRig));

        yield return null;

        // Blending is turned back on one frame after input returns.
        PlayerCamera.Instance.InstantBlend = false;

        if (PerformanceAnalytics.Instance)
        {
            PerformanceAnalytics.Instance.BeginProfiling(LevelManager.Instance.LastLoadedSceneName);
        }
    }

    /// <summary>
    /// Creates a spawner for each info in order and links it to its card. For the intro card, the
    /// result starts as that spawner's transform and its SpecialRef is set to the intro AIRef. When
    /// a template matches that AIRef, its Source is swapped with the first template's, and a
    /// template Source becomes the result. Returns null when no info belongs to the intro card.
    /// </summary>
    private Transform CreateSpawners(List<SpawnerInfo> a_spawnerInfos, SpawnerCard a_introCard)
    {
        Transform result = null;

        for (var i = 0; i < a_spawnerInfos.Count; i++)
        {
            var spawnerInfo = a_spawnerInfos[i];
            var spawner = CombatEncounter.Instance.CreateSpawner(spawnerInfo);

            spawnerInfo.Card.ActiveSpawner = spawner;

            var isIntroCard = spawnerInfo.Card == a_introCard;

            if (isIntroCard)
            {
                result = spawner.transform;
                spawner.SpecialRef   = m_introAIRef;

                for (var j = 0; j < spawner.Templates.Length; ++j)
                {
                    var template = spawner.Templates[j];

                    if (template.Ref == m_introAIRef)
                    {
                        // The swap puts the intro AI's source in slot 0; nothing changes when the
                        // match is already first.
                        if (j > 0)
                        {
                            var src = spawner.Templates[j].Source;
                            spawner.Templates[j].Source = spawner.Templates[0].Source;
                            spawner.Templates[0].Source = src;
                        }

                        result = template.Source;
                        break;
                    }
                }
            }

            if (WorldDarken.Instance)
            {
                // Darkening lights go on enemy spawners and on the intro spawner of either team.
                // The intro light sits under the result transform at strength 1.0; enemy spawners
                // get 0.2 at their level spawn point.
                if (spawnerInfo.Team == TeamType.Enemy || isIntroCard)
                {
                    var spawnerTransform = LevelManager.Instance.CurrentLevel.GetSpawner(spawnerInfo.Team, spawnerInfo.Index);
                    var go = new GameObject("Enemy Spawn Darkening Light");
                    go.transform.parent = result != null && isIntroCard == true ? result : spawnerTransform;
                    go.transform.localPosition = Vector3.zero;
                    var light = go.AddComponent<WorldDarkenLight>();
                    light.Strength = isIntroCard ? 1.0f : 0.2f;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Waits each frame until the player's spawn action, started by the spawn stimulus, is running,
    /// then spawns all of it.
    /// </summary>
    private IEnumerator LevelTransition_Player()
    {
        var playerActor = PlayerController.Instance.GetComponent<Actor>();

        while (playerActor.GetRunningAction<ActionSpawn>() == null)
        {
            yield return null;
        }

        var playerSpawnAction = playerActor.GetRunningAction<ActionSpawn>();
        playerSpawnAction.SpawnAll();

        yield return null;
    }

    private void StopPlayerSpawn()
    {
        var player = PlayerController.Instance;
        if (player != null)
            player.Animator.Trigger("StopSpawn");
    }

    /// <summary>
    /// Calls StopSpawn on every actor that currently has an AI spawn action running.
    /// </summary>
    private void StopAISpawn()
    {
        var actors = ActorManager.Instance.Actors;
        for (var i = 0; i < actors.Count; i++)
        {
            var actor = actors[i];
            var action = actor.GetRunningAction<ActionSpawnAI>();
            if (action != null)
            {
                action.StopSpawn();
            }
        }
    }

    /// <summary>
    /// Clears the previous choice and tries showcases in priority order: a boss among the enemy
    /// cards, then a companion or enemy spawner, then an equipped weapon or shield. Equipment is
    /// only tried when the profile's customisation has EthnicitySet. The title trigger follows the
    /// chosen type, and for spawners it depends on the card's team.
    /// </summary>
    private void DetermineShowcase()
    {    
        m_introAIRef = null;
        m_playingIntroId = null;
        m_introEquipment = null;
        m_introSpawnerCard = null;
        m_showcaseType = ShowcaseType.None;

        var spawnerCardsByTeam = new Dictionary<TeamType, List<SpawnerCard>>();
        foreach (var spawnerCard in Encounter.CombatSpawnerCards)
        {
            if (!spawnerCardsByTeam.ContainsKey(spawnerCard.Team))
            {
                spawnerCardsByTeam.Add(spawnerCard.Team, new List<SpawnerCard>());
            }

            spawnerCardsByTeam[spawnerCard.Team].Add(spawnerCard);
        }

        var keyData = ProfileManager.Instance.Profile.KeyData;

        m_introSpawnerCard = GetBossIntro(ref m_playingIntroId, keyData, spawnerCardsByTeam);

        if (m_introSpawnerCard != null)
        {
            m_showcaseType           = ShowcaseType.Boss;
            m_showcaseTitleTrigger   = "showcase_title_boss";
        } 
        else
        {
            m_introSpawnerCard       = GetSpawnerIntro(ref m_playingIntroId, keyData, spawnerCardsByTeam);

            if (m_introSpawnerCard != null)
            {
                m_showcaseType         = ShowcaseType.Spawner;
                m_showcaseTitleTrigger = (m_introSpawnerCard.Team == TeamType.Player) ? "showcase_title_companion" : "showcase_title_enemy";
            }
            else
            {
                if (ProfileManager.Instance.Profile.CustomisationData.EthnicitySet)
                {
                    m_introEquipment = GetEquipmentIntro(ref m_playingIntroId, keyData);
                    if (m_introEquipment != null)
                    {
                        m_showcaseType         = ShowcaseType.Equipment;
                        m_showcaseTitleTrigger = "showcase_title_equipment";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans enemy cards from last to first and returns the first MonsterCard with a boss template
    /// that is eligible under CheckBossIntro. The intro id and m_introAIRef are set only on
    /// success.
    /// </summary>
    [CanBeNull]private SpawnerCard GetBossIntro(ref string a_introId, KeyData a_keyData, Dictionary<TeamType, List<SpawnerCard>> spawnerCardsByTeam)
    {
        foreach (var spawnerCardForTeam in spawnerCardsByTeam)
        {
            if (spawnerCardForTeam.Key == TeamType.Enemy)
            {
                var cards = spawnerCardForTeam.Value;

                //go backwards to prioritise upgraded cards first
                for (var i = cards.Count - 1; i >= 0; i--)
                {
                    var card = cards[i] as MonsterCard;
                    AIRef aiRef = null;
                    if (card != null && CheckBossIntro(ref aiRef, a_keyData, card))
                    {
                        a_introId = INTRO_MONSTER_PREFIX + aiRef.Id;
                        m_introAIRef = aiRef;
                        return card;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the AI's resolved intro definition with the currently chosen spawner card, so
    /// m_introSpawnerCard must already be set.
    /// </summary>
    private void SetIntroVariables(AIRef a_aiRef, out AnimatedCamera a_introCamera, out ShowCaseLightRig a_lightRig)
    {
        var definition = a_aiRef.ResolveIntro();
        definition.GetVariables(m_introSpawnerCard, out a_introCamera, out a_lightRig);
    }

    /// <summary>
    /// Three passes, each from last card to first: player-team companions, then enemy monsters of
    /// the listed creature types, then any enemy monster. Each attempt overwrites a_introId, so a
    /// failed attempt leaves it null. On success the AIRef is stored in m_introAIRef.
    /// </summary>
    [CanBeNull]private SpawnerCard GetSpawnerIntro(ref string a_introId, KeyData a_keyData, Dictionary<TeamType, List<SpawnerCard>> spawnerCardsByTeam)
    {
        foreach (var spawnerCardForTeam in spawnerCardsByTeam)
        {
            if (spawnerCardForTeam.Key == TeamType.Player)
            {
                var cards = spawnerCardForTeam.Value;

                //go backwards to prioritise upgraded cards first
                for (var i = cards.Count - 1; i >= 0; i--)
                {
                    var card = cards[i] as CompanionCard;
                    if (card != null)
                    {
                        AIRef aiRef = null;
                        a_introId = GetIntroId(ref aiRef, a_keyData, card);

                        if (a_introId != null)
                        {
                            m_introAIRef = aiRef;
                            return cards[i];
                        }
                    }
                }
            }
        }

        // For Ogres, Mages, Necromancers and Wraiths, where we are more likely to want an intro moment
        // we will play any associated intro moment assets before trying the others.
        foreach (var spawnerCardForTeam in spawnerCardsByTeam)
        {
            if (spawnerCardForTeam.Key == TeamType.Enemy)
            {
                var cards = spawnerCardForTeam.Value;
                for (var i = cards.Count - 1; i >= 0; i--)
                {
                    var card = cards[i] as MonsterCard;
                    // The four creature types are combined into one flag value for a single
                    // ContainsCreatureType check.
                    if (card != null && card.ContainsCreatureType(CreatureType.Ogre | CreatureType.Mage | CreatureType.Necromancer | CreatureType.Wraith))
                    {
                        AIRef aiRef = null;
                        a_introId = GetIntroId(ref aiRef, a_keyData, card);
                        if (a_introId != null)
                        {
                            m_introAIRef = aiRef;
                            return card;
                        }
                    }
                }
            }
        }

        foreach (var spawnerCardForTeam in spawnerCardsByTeam)
        {
            if (spawnerCardForTeam.Key == TeamType.Enemy)
            {
                var cards = spawnerCardForTeam.Value;
                for (var i = cards.Count - 1; i >= 0; i--)
                {
                    var card = cards[i] as MonsterCard;
                    if (card != null)
                    {
                        AIRef aiRef = null;
                        a_introId = GetIntroId(ref aiRef, a_keyData, card);
                        if (a_introId != null)
                        {
                            m_introAIRef = aiRef;
                            return card;
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Only the weapon slot and then the shield slot are checked; the first with an unplayed intro
    /// wins.
    /// </summary>
    private EquipmentCard GetEquipmentIntro(ref string a_introId, KeyData a_keyData)
    {
        EquipmentCard card;
        if (TryGetEquipmentIntro(ref a_introId, a_keyData, Equipment.EquipmentType.Weapon, out card))
        {
            return card;
        }
        if (TryGetEquipmentIntro(ref a_introId, a_keyData, Equipment.EquipmentType.Shield, out card))
        {
            return card;
        }
        return null;
    }

    /// <summary>
    /// a_card keeps the equipped card even when false is returned; the caller ignores it in that
    /// case.
    /// </summary>
    private bool TryGetEquipmentIntro(ref string a_introId, KeyData a_keyData, Equipment.EquipmentType a_type, out EquipmentCard a_card)
    {
        a_card = Inventory.GetEquippedCard(Player.Instance.InventoryData, a_type);
        if (a_card != null)
        {
            a_introId = GetIntroId(a_keyData, a_card);
            if (a_introId != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Fills camera, rig and spawn animation by equipment category. Weapons choose by handedness.
    /// If no camera results, an error is logged and the one-handed sword set is used; that check
    /// relies on the caller passing a null camera. Categories without a case leave all three values
    /// unchanged.
    /// </summary>
    private void SetIntroVariables(EquipmentCard a_card, ref AnimatedCamera a_unitCamera, ref string a_animation, ref ShowCaseLightRig a_lightRig)
    {
        switch (a_card.EquipmentCategory)
        {
            case Equipment.EquipmentType.Weapon:

                var weaponRef = a_card.Equipment as WeaponRef;
                if (weaponRef != null)
                {
                    switch (weaponRef.Handedness)
                    {
                        case Handedness.OneHanded:
                            a_unitCamera = m_introCameras.playerSword;
                            a_lightRig = m_introCameras.playerSwordLightRig;
                            break;

                        case Handedness.TwoHanded:
                            a_unitCamera = m_introCameras.playerTwoHanded;
                            a_lightRig = m_introCameras.playerTwoHandedLightRig;
                            break;

                        case Handedness.DualWielding:
                            a_unitCamera = m_introCameras.playerDualWield;
                            a_lightRig = m_introCameras.playerDualWieldLightRig;
                            break;
                    }
                }

                if (a_unitCamera == null)
                {
                    Debug.LogError($"{a_card} handedness is not setup correctly for intro showcase moments.");
                    a_unitCamera = m_introCameras.playerSword;
                    a_lightRig = m_introCameras.playerSwordLightRig;
                }

                a_animation = ActionSpawn.SPAWN_WEAPON;
                break;

            case Equipment.EquipmentType.Shield:
                a_unitCamera = m_introCameras.playerShield;
                a_lightRig = m_introCameras.playerShieldLightRig;
                a_animation = ActionSpawn.SPAWN_SHIELD;
                break;

            case Equipment.EquipmentType.Helm:
                a_unitCamera = m_introCameras.playerHelm;
                a_lightRig = m_introCameras.playerHelmLightRig;
                a_animation = ActionSpawn.SPAWN_HELM;
                break;

            case Equipment.EquipmentType.Armour:
                a_unitCamera = m_introCameras.playerArmor;
                a_lightRig = m_introCameras.playerArmorLightRig;
                a_animation = ActionSpawn.SPAWN_ARMOR;
                break;
        }
    }

    /// <summary>
    /// Leaves a_aiRef holding the Ref of the last template in the spawner prefab. Returns null when
    /// that AI skips intros. Brimstone companions always get their id; others get it only when it
    /// has not been played.
    /// </summary>
    [CanBeNull]private string GetIntroId(ref AIRef a_aiRef, KeyData a_keyData, CompanionCard a_card)
    {
        foreach (var template in a_card.AISpawnerPrefab.Templates)
        {
            a_aiRef = template.Ref;
        }

        if (a_aiRef.SkipIntro)
        {
            return null;
        }

        var id = INTRO_COMPANION_PREFIX + a_aiRef.ShowcaseId;

        // We always want to play intro moment for Brimstone starting characters
        return a_card.Rarity == CardRarity.Brimstone ? id : GetIntroId(a_keyData, id);
    }
    /// <summary>
    /// Returns null when the equipment skips intros, otherwise the unplayed check on the equipment
    /// showcase key.
    /// </summary>
    [CanBeNull]private string GetIntroId(KeyData a_keyData, EquipmentCard a_card)
    {
        if (a_card.Equipment.SkipIntro == true)
        {
            return null;
        }

        return GetIntroId(a_keyData, INTRO_EQUIPMENTCARD_PREFIX + a_card.ShowcaseId);
    }

    /// <summary>
    /// Returns the id of the first template that neither skips intros nor has been played, and sets
    /// a_aiRef only in that case.
    /// </summary>
    [CanBeNull]private string GetIntroId(ref AIRef a_aiRef, KeyData a_keyData, MonsterCard a_card)
    {
        foreach (var template in a_card.AISpawnerPrefab.Templates)
        {
            var id = INTRO_MONSTER_PREFIX + template.Ref.ShowcaseId;
            if(!template.Ref.SkipIntro && GetIntroId(a_keyData, id) != null)
            {
                a_aiRef = template.Ref;
                return id;
            }
        }

        return null;
    }

    /// <summary>
    /// A boss template qualifies when it is not limited to one showing, or when its intro has not
    /// been played yet. Non-boss templates are ignored.
    /// </summary>
    private bool CheckBossIntro(ref AIRef a_aiRef, KeyData a_keyData, MonsterCard a_card)
    {
        foreach (var template in a_card.AISpawnerPrefab.Templates)
        {
            var id = INTRO_MONSTER_PREFIX + template.Ref.ShowcaseId;
            if (template.Ref.Boss)
            {
                if (!template.Ref.ShowBossOnce || GetIntroId(a_keyData, id) != null)
                {
                    a_aiRef = template.Ref;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// A stored 1 means played. For example, GetInt returning 0 yields the id, and after
    /// RecordPlayedIntro writes 1 the same call yields null.
    /// </summary>
    [CanBeNull]private string GetIntroId(KeyData a_keyData, string a_id)
    {
        return a_keyData.GetInt(a_id) == 1 ? null : a_id;
    }

    private void RecordPlayedIntro(KeyData a_keyData, string a_id)
    {
        a_keyData.SetInt(a_id, 1);
    }

    /// <summary>
    /// Invoked at the intro camera's ShowTitleTime. The first call raises both wait flags and fires
    /// the title effect at the intro transform or the player spawn. It then pushes the showcase
    /// menu without retrying, fills the showcase UI from the AI ref or else the equipment, waits
    /// for input through OnShowcaseInput, and reveals the light rig if it is still hidden.
    /// </summary>
    public void OnShowCaseTitle()
    {
        if (m_showcaseMenuTriggered == false)
        {
            m_showcaseMenuTriggered = true;

            m_waitForShowCase = true;
            m_waitingForIntroInput = true;

            if(!string.IsNullOrEmpty(m_showcaseTitleTrigger))
            {
                var transform = m_introTransform ?? LevelManager.Instance.CurrentLevel.PlayerSpawn;
                var context = new EffectContext
                {
                    Position = transform.position,
                    Rotation = transform.rotation,
                    Transform = transform
                };

                UIManager.Instance.TriggerEffect(m_showcaseTitleTrigger, context);
            }

            MenuManager.Instance.Push(m_showcaseMenu);

            if (m_introAIRef != null)
            {
                m_uiShowcase.Set(m_introAIRef);
            }
            else if (m_introEquipment != null)
            {
                m_uiShowcase.Set(m_introEquipment);
            }

            m_uiShowcase.ShowInput(OnShowcaseInput);

            if (m_introLightRigInstance != null && m_introLightRigInstance.gameObject.activeSelf == false)
            {
                m_introLightRigInstance.gameObject.SetActive(true);
                m_introLightRigInstance.Show();
            }
        }
    }

    /// <summary>
    /// Reveals the hidden rig at the camera's ShowLightRigTime; the active check keeps it from
    /// being shown twice.
    /// </summary>
    public void OnShowCaseLightRig()
    {
        if (m_introLightRigInstance != null && m_introLightRigInstance.gameObject.activeSelf == false)
        {
            m_introLightRigInstance.gameObject.SetActive(true);
            m_introLightRigInstance.Show();
        }
    }

    public bool Skip => m_skip;

    /// <summary>
    /// Unity-time wait that ends early once m_skip is set, unlike the fixed waits inside this
    /// class's own coroutines.
    /// </summary>
    public IEnumerator WaitForSeconds(float a_time)
    {
        var time = Time.time;
        while (m_skip == false && Time.time - time < a_time)
        {
            yield return null;
        }
    }

    /// <summary>
    /// False while the showcase title and its input wait hold the intro.
    /// </summary>
    public bool CanProceed => m_waitForShowCase == false;

    /// <summary>
    /// Ends the input part of LevelTransition's intro loop; the loop still runs until the camera
    /// clip stops.
    /// </summary>
    private void OnShowcaseInput()
    {
        m_waitingForIntroInput = false;
    }

    /// <summary>
    /// Always reports Main; assigned values are discarded.
    /// </summary>
    public SelectionCategory SelectionCategory
    {
        get => SelectionCategory.Main;
        set { }
    }

    /// <summary>
    /// The Action argument is the completion callback the hook must invoke for startup to continue.
    /// </summary>
    public delegate void LevelInDelegate(Action a_callback);

    public delegate void StartupDelegate();

    public delegate EnvironmentStateFaction EnvironmentFactionDelegate();
    public delegate EnvironmentStateType EnvironmentStateDelegate();
    public delegate bool EnvironmentStateDefaultRandomDelegate();
    public delegate CombatEncounter.SceneData GetSceneDataDelegate();
    public delegate Card OnCardTransitionHandler(Card a_card);
    public delegate AssetBundleLoadAssetOperation QuestPrefabDelegate();
}
