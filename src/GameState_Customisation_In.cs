/*
 * Moves the player from the card table or the challenge map into a customisation scene, then hands
 * over to GameState_Customisation. Startup pushes the menu and picks a scene if none was set. It
 * gathers companion cards, animates cards or a campfire card into a wormhole, and loads the target
 * scene in the background while the wormhole fades in. It then unloads the card table, hides table
 * UI, waits for companion assets and plays the entry camera. Callers set the static fields
 * (TargetScene, Origin, Settings, GetCompanions) before entering. StaticReset clears some of them
 * on exit and through GameResetHelper's reset event.
 */
using Fentera;
using Fentera.Cameras;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Fentera.Graphics;

/// <summary>
/// Explicit values: NONE is -1, Main is 0, and the rest count up from 1 (Exit 1 to Navigation 4).
/// </summary>
public enum SelectionCategory
{
    NONE = -1,
    Main = 0,
    Exit,
    Default,
    Dialogue,
    Menu,
    Navigation
}

public class GameState_Customisation_In : GameState, ITransition, IUISelectionObject
{
	[SerializeField]
	CustomisationHelper m_customisationHelper;

	[SerializeField]
    Menu m_customisationMenu;

    [SerializeField]
    UnityEngine.Camera m_cardTable3DUICamera;

    [SerializeField]
    [AssetLinkType(typeof(EncounterCard))]
    CardLink m_campfireCard;

	//Camera
	[Header("Scene Entry")]
	[SerializeField]
	AnimatedCamera m_animatedEntryCamera;
	EnterCombatCamera m_enterCamera;

	EncounterCard m_effectCard;

	[System.Serializable]
	public struct TransitionInTimes
	{
		public float EncounterFlightTime;
		public float EncounterPauseTime;
		public float CardSplitTime;
		public float WormholeDelay;
	}

	/// <summary>
	/// Defaults in seconds; TriggerWormhole waits WormholeDelay plus a fixed 1s, so 2.5s by default
	/// before the wormhole transition begins.
	/// </summary>
	[SerializeField]
	TransitionInTimes m_transitionTimes = new TransitionInTimes() { EncounterFlightTime = 1f, EncounterPauseTime = 0.5f, CardSplitTime = 0.4f, WormholeDelay = 1.5f };

    /// <summary>
    /// When still null at startup, a random scene from the customisation helper is used.
    /// </summary>
    public static Scene TargetScene { get; set;}
	public static UnityEngine.Transform Target;


    /// <summary>
    /// Passed to the helper's SetupSceneCustomisation during LevelTransition.
    /// </summary>
    public static UICustomisation.CustomisationSettings Settings = default(UICustomisation.CustomisationSettings);

    /// <summary>
    /// Chooses between the two entry paths in LoadLevel, InitialiseCompanions, LoadCompanion and
    /// the hiding steps.
    /// </summary>
    public static GameState_Customisation_In.CustomisationOrigin Origin = GameState_Customisation_In.CustomisationOrigin.CardTable;
	public enum CustomisationOrigin
	{
		CardTable,
		ChallengeMap
	}

    public delegate List<CompanionCard> CompanionDelegate();
    /// <summary>
    /// When set and the origin is the card table, its list replaces the player's single companion
    /// card.
    /// </summary>
    public static CompanionDelegate GetCompanions { get; set; }

	List<CompanionCard> m_companionCards;

    Card m_campfireCardPrefab;
    /// <summary>
    /// Resolves the card link on first access and caches the result; a null result is resolved
    /// again on the next access.
    /// </summary>
    public Card CampfireCard
    {
        get
        {
            if (m_campfireCardPrefab == null)
            {
                m_campfireCardPrefab = m_campfireCard.Resolve();
            }

            return m_campfireCardPrefab;
        }
    }

    /// <summary>
    /// Settings and Origin are not cleared here, so they keep their last values into the next entry
    /// unless a caller changes them.
    /// </summary>
    public static void StaticReset()
    {
        Target = null;
        TargetScene = null;
        GetCompanions = null;
    }

    protected override void OnEnter()
    {
        // Subscribed only while this state is active; OnExit removes the handler after calling it
        // once itself.
        GameResetHelper.OnStaticReset += StaticReset;
        
		Debug.Log("GameState_Customisation_In.OnEnter");
        UIInputManager.DisableCursor = true;

        // The whole entry sequence runs as one coroutine; the state switch happens at its end in
        // CompleteStartup.
        StartCoroutine(Startup());
    }

    protected override void OnExit()
    {
        Debug.Log("GameState_Customisation_In.OnExit");

        MenuManager.Instance.Pop(m_customisationMenu.Priority);
        UIInputManager.DisableCursor = false;

        StaticReset();
        GameResetHelper.OnStaticReset -= StaticReset;
    }
    
    private IEnumerator Startup()
	{
        // Held on for the whole startup and cleared only after CompleteStartup has been requested.
        VsyncManager.SyncToRefreshOverrride = true;

		//disable challenge map so tooltips don't show in the background
		if (Origin == CustomisationOrigin.ChallengeMap)
		{
            DeckBuilder.Instance.gameObject.SetActive(false);
		}

        //Wait until menu is open
        while (!MenuManager.Instance.Push(m_customisationMenu)) yield return null;

        //If no Scene to travel to assign one
        if (TargetScene == null)
        {
            TargetScene = m_customisationHelper.RandomCustomisationScene;
        }

		//Setup companion
		InitialiseCompanions();

        //Load level
		yield return StartCoroutine(LoadLevel());

		//Apply companion effects
		CustomisationManager.Instance.ApplyCompanionEffects();

        //Wait to transition in and play companion intro
		yield return StartCoroutine(LevelTransition());

		//Continue
		CompleteStartup();

		VsyncManager.SyncToRefreshOverrride = false;
	}

    /// <summary>
    /// Starts preloading only the first AI template of each companion's spawner; LoadCompanion
    /// later waits on that same template.
    /// </summary>
    private void PreloadAssets()
    {
        if (m_companionCards.Count > 0)
        {
            foreach (var companionCard in m_companionCards)
            {
                var spawnerTemplates = companionCard.AISpawnerPrefab.Templates;

                if (spawnerTemplates.Length > 0)
				{
					spawnerTemplates[0].Ref.Preload();
				}
            }
        }
    }

    /// <summary>
    /// Plays the dealer animation, moves the combat-entry camera toward the combat intro container,
    /// and starts the wormhole effect. The encounter cards are then arranged while the wormhole
    /// runs concurrently. It returns only when both the card animation and the wormhole callback
    /// have finished.
    /// </summary>
    private IEnumerator AnimateCardsIntoWormhole()
	{
        Dealer.Instance.PlayAnimation(Dealer.Animation.CombatIntro);

		var cardCamera = CardCamera.Instance;

        //Setup Camera
        m_enterCamera = cardCamera.EnterCombatCamera;
        cardCamera.Add(m_enterCamera);
        m_enterCamera.Interpolator.Play(DeckManager.Instance.CombatIntroContainer.transform);

        bool waitingForWormhole = true;
        
        //Source Cards/Effect Card (Card emitting wormhole beam)
        m_effectCard = Encounter.Instance.Card as EncounterCard;
        
        // Set up with no cards at first; AnimateCards sets it up again with the encounter cards.
        UI3D.Instance.Wormhole.Setup(new List<Card>(), null, MeshWormhole.WormholeDestination.Customisation, MeshWormhole.WormholeStyle.Default);
        
        StartCoroutine(TriggerWormhole(() => waitingForWormhole = false));
        yield return StartCoroutine(AnimateCards());
        
        while (waitingForWormhole) { yield return null; }
    }

     /// <summary>
     /// Challenge-map counterpart of AnimateCardsIntoWormhole. A campfire card is created and dealt
     /// into the camp intro container over 2 seconds while the wormhole starts. The routine
     /// finishes only when the deal has settled and the wormhole callback has fired.
     /// </summary>
     private IEnumerator AnimateCampfireCard()
    {
        var cardCamera = CardCamera.Instance;

        //Setup Camera
        m_enterCamera = cardCamera.EnterCustomisationMapCamera;
        cardCamera.Add(m_enterCamera);
        m_enterCamera.Interpolator.Play(DeckManager.Instance.ChallengeMapCampIntroContainer.transform);

        var campfireCard = Card.Create(CampfireCard, ChallengeMap.Instance.ChallengeCardContainer);

        // Skip a frame so the Awake method has been called for the new card
        yield return null;
        
        bool waitingForWormhole = true;
        m_effectCard = campfireCard as EncounterCard;

        StartCoroutine(TriggerWormhole(() => waitingForWormhole = false));
        UI3D.Instance.Wormhole.Setup(new List<Card>(), null, MeshWormhole.WormholeDestination.Customisation, MeshWormhole.WormholeStyle.Default);

        Card.Deal(new Card.DealData { Card = campfireCard, ToContainer = DeckManager.Instance.ChallengeMapCampIntroContainer, Duration = 2f });

        while(DeckManager.Instance.ChallengeMapCampIntroContainer.IsTransitioning())
        {
            yield return null;
        }

        while (waitingForWormhole)
        {
            yield return null;
        }
        
        // With the cheat on, the intro repeats: fade in, stop the portal, wait 2s, fade out,
        // discard the card, drop the camera, wait 6s and recurse, until the cheat is turned off.
        if (DebugMenu_Cheats.InfiniteCombatIntro)
        {
            yield return StartCoroutine(UI3D.Instance.FadeMeshWormholeIn());

            m_effectCard.TriggerEffect("combat_portal_stop");
            yield return new WaitForSeconds(2);
            yield return StartCoroutine(UI3D.Instance.FadeMeshWormholeOut(UI3D.Instance.UICameraFade));

            Card.Discard(campfireCard);
            CardCamera.Instance.Remove(m_enterCamera, 0f);

            yield return new WaitForSeconds(6);
            yield return StartCoroutine(AnimateCampfireCard());
        }
    }

    /// <summary>
    /// Copies the encounter container's cards so the wormhole and layout use a snapshot rather than
    /// the live container list.
    /// </summary>
    IEnumerator AnimateCards()
    {
        var deckManager = DeckManager.Instance;
        
        List<Card> allCards = new List<Card>();
        List<Card> encounterCards = new List<Card>();

        encounterCards.AddRange(deckManager.EncounterContainer.Cards);

        allCards.AddRange(encounterCards);
    
        UI3D.Instance.Wormhole.Setup(new List<Card>(allCards), null, MeshWormhole.WormholeDestination.Customisation, MeshWormhole.WormholeStyle.Default);

        // Arrange cards in new container
        yield return StartCoroutine(ArrangeCard(encounterCards, allCards, deckManager.CombatIntroContainer.transform, deckManager.CombatIntroContainer.Layout, m_transitionTimes.EncounterFlightTime));
    }

    /// <summary>
    /// Arranges one card at a time using the full list for layout, waiting CardSplitTime after
    /// each. For example, 3 cards with defaults return after 3 × 0.4 = 1.2s, while the last card's
    /// 1s flight, started at 0.8s, ends at 1.8s.
    /// </summary>
    IEnumerator ArrangeCard(List<Card> a_cards, List<Card> a_allCards, Transform a_parent, CardContainerLayout a_layout, float a_duration)
    {
        for (int i = 0; i < a_cards.Count; i++)
        {
            var card = a_cards[i];

            CardContainer.ArrangeData arrangeData = new CardContainer.ArrangeData()
            {
                Card = card,
                Cards = a_allCards,
                Parent = a_parent,
                Layout = a_layout,
                Duration = a_duration
            };

            CardContainer.ArrangeCard(arrangeData);

            yield return new WaitForSeconds(m_transitionTimes.CardSplitTime);
        }
    }

    /// <summary>
    /// Turns on the caravan-off lighting preset and starts the portal effect on m_effectCard, so
    /// that field must be set first. After the delays it runs the inward wormhole transition and
    /// then invokes the callback, if any.
    /// </summary>
    IEnumerator TriggerWormhole(System.Action a_callback)
    {
        LightingManager.Instance.Preset_CaravanOff.TriggerOn();
        m_effectCard.TriggerEffect("combat_portal_start");

        yield return new WaitForSeconds(m_transitionTimes.WormholeDelay);
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(UI3D.Instance.BeginWormholeTransition(MeshWormhole.Direction.In, UI3D.Instance.UICameraFade));

        if (a_callback != null)
        {
            a_callback();
        }
    }

    /// <summary>
    /// Stops the portal effect and lighting, hands the card camera over to the player camera, and
    /// fades the wormhole out. It then spawns the entry camera at the customisation manager's
    /// origin and starts the scene customisation once the camera blend and animation have finished.
    /// </summary>
    IEnumerator LevelTransition()
	{
		m_effectCard.TriggerEffect("combat_portal_stop");

        LightingManager.Instance.Preset_CaravanOff.TriggerOff();

        //Disable 3d UI that was previously shown on ice-world scene
        m_cardTable3DUICamera.gameObject.SetActive(false);

		m_customisationHelper.SetupSceneCustomisation(Settings);

        if(CardCamera.Instance)
        {
            CardCamera.Instance.Remove(m_enterCamera, 0f);
            CardCamera.Instance.UsePlayerCamera = true;
        }

        yield return StartCoroutine(UI3D.Instance.FadeMeshWormholeOut(PlayerCamera.Instance.CameraFadeComponent));

		// Setup environment and camera
        SetupLevelEnvironment();
        
        //Setup camera
		AnimatedCamera camera = Instantiate(m_animatedEntryCamera);
		camera.transform.SetParent(CustomisationManager.Instance.transform, false);
		camera.transform.localPosition = Vector3.zero;
		camera.transform.localRotation = Quaternion.identity;
        StartCoroutine(camera.Play(this));

		//Blend from that camera
		PlayerCamera.Instance.SetBlendFrom(camera);
        // Instant blending is enabled only until the blend reports done, then switched back off so
        // later blends animate normally.
        PlayerCamera.Instance.InstantBlend = true;

        // wait until camera blending is done
        while(PlayerCamera.Instance.IsActiveCameraBlending) { yield return null; }

        PlayerCamera.Instance.InstantBlend = false;

        // wait until camera anim is done
        while(camera.IsAnimating) { yield return null; }

		m_customisationHelper.StartSceneCustomisation();
    }

	/// <summary>
	/// Runs the origin-specific intro, then starts the target scene load in the background. Scene
	/// activation is allowed only after the wormhole has fully faded in, so the swap happens behind
	/// it. The card table is then unloaded, table UI is hidden and companion assets are awaited
	/// before returning.
	/// </summary>
	private IEnumerator LoadLevel()
	{
		Debug.Log("Load Level");
        m_customisationHelper.CurrentCustomisationScene = TargetScene;

        var cardCamera = CardCamera.Instance;

        //Animate card movement
        if (Origin == CustomisationOrigin.CardTable)
        {
            DeckManager.Instance.HidePlayerHand(false, false);
            yield return StartCoroutine(AnimateCardsIntoWormhole());
        }
		else if (Origin == CustomisationOrigin.ChallengeMap)
		{
            CardCamera.Instance.Add(CardCamera.Instance.ChallengeMapCamera);
            yield return StartCoroutine(AnimateCampfireCard());
		}

        //Begin loading in background
        StartCoroutine(GenericSceneLoader.Instance.Load(TargetScene, true, true));

        //Wait for these background events to finish before we cross-fade
        yield return StartCoroutine(UI3D.Instance.FadeMeshWormholeIn());
       
		GenericSceneLoader.Instance.AllowSceneActivation = true;

        //Wait for Scene Load
        while (!GenericSceneLoader.Instance.IsLoaded) yield return null;

        // Unload Previous level
        Debug.Log("Unload");

        // Only unloads when the card table is still loaded, e.g. entering from a state that
        // already removed it skips this.
        if (CardTableLoader.Instance.IsLoaded()) yield return CardTableLoader.Instance.UnLoad();

        // Hide decks, spreads and ui models to avoid accidental clicks
        if (Origin == CustomisationOrigin.CardTable)
        {
            DeckManager.Instance.HideDecksAndSpreads(true);
        }
        else if (Origin == CustomisationOrigin.ChallengeMap)
        {
            if (Map.Instance != null && Map.Instance.PlayerCounter != null)
                Map.Instance.PlayerCounter.Hide();
        }


        UIModels uiModels = UIModels.Instance;
        if (uiModels)
            uiModels.Hide();
                
        // The caravan environment object is deactivated alongside the table UI when it exists.
        if (Fentera.EnvironmentalStates.CaravanEnvironmentStateManager.Instance != null)
            Fentera.EnvironmentalStates.CaravanEnvironmentStateManager.Instance.gameObject.SetActive(false);

        // Next level must be active to start pre-loading assets
        PreloadAssets();
        GenericSceneLoader.Instance.SetActiveScene(TargetScene);

        // Passes this object as the selection owner so any hover it holds is dropped.
        UISelection.TryClearHover(this);

        yield return null;


		//Wait until companion is fully loaded (as opposed to the default placeholder shown while it loads in the back)
		//before we finish load
        yield return StartCoroutine(Player.Instance.Customisation.WaitForCache());
        // Waits for the player's customisation cache first, then for each companion's preload.
        yield return StartCoroutine(LoadCompanion());
        
        //Finished, cross-fade will run its course and then continue

        yield return null;
    }

	/// <summary>
	/// Does nothing when no customisation manager exists in the loaded scene.
	/// </summary>
	private void SetupLevelEnvironment()
	{
        Debug.Log("SetupLevelEnvironment");

        if (CustomisationManager.Instance != null)
        {
            var environment = CustomisationManager.Instance.CustomisationEnvironment;
            environment.SetFirstState();
		}
    }

	/// <summary>
	/// Rebuilds the list on each call. From the card table it uses GetCompanions if set, otherwise
	/// the player's single companion if not null. From the challenge map it takes every
	/// CompanionCard in the player's deck set that passes ContainsCompanionType with the four
	/// combined flags. Any other origin leaves the list empty.
	/// </summary>
	private void InitialiseCompanions()
	{
        m_companionCards = new List<CompanionCard>();
        if (Origin == CustomisationOrigin.CardTable)
        {
            if (GetCompanions != null)
            {
                m_companionCards.AddRange(GetCompanions());
            }
            else
            {
                var companion = Player.Instance.CompanionCard;
                if (companion != null)
                {
                    m_companionCards.Add(companion);
                }
            }
        }
        else if (Origin == CustomisationOrigin.ChallengeMap)
        {
            CompanionType baseCompanions = CompanionType.Ariadne | CompanionType.Estrella | CompanionType.Malaclypse | CompanionType.Colbjorn;

            if (Player.Instance != null && Player.Instance.DeckCardSet != null)
            {
                m_companionCards.AddRange(Player.Instance.DeckCardSet.Cards
                                                .OfType<CompanionCard>()
                                                .Where((c) => c.ContainsCompanionType(baseCompanions))
                                                .ToList());
            }
        }
    }

    /// <summary>
    /// An empty list exits at once, so neither load call on the manager runs. Otherwise it waits on
    /// each companion's first template in turn; from the card table it calls LoadCurrentCompanion,
    /// and from anywhere else LoadCompanions.
    /// </summary>
    private IEnumerator LoadCompanion()
    {
        if(m_companionCards.Count == 0)
        {
            yield break;
        }

        foreach(var companion in m_companionCards)
        {
            var spawnerTemplates = companion.AISpawnerPrefab.Templates;

            if (spawnerTemplates.Length > 0)
            {
                AIRef aiRef = spawnerTemplates[0].Ref;
                yield return StartCoroutine(aiRef.WaitForPreload());
            }
        }

        //Display companion
        if (CustomisationManager.Instance != null)
        {
            if (Origin == CustomisationOrigin.CardTable)
            {
                CustomisationManager.Instance.LoadCurrentCompanion(m_companionCards);
            }
            else
            {
                CustomisationManager.Instance.LoadCompanions(m_companionCards);
            }
        }
    }

    private void CompleteStartup()
    {
        Game.Instance.SetActiveGameState<GameState_Customisation>();
    }

    /// <summary>
    /// Always false, so WaitForSeconds below never ends early.
    /// </summary>
    public bool Skip
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Polls Time.time once per frame. For example, called at 10.0 with a_time 2, it ends on the
    /// first frame at or after 12.0.
    /// </summary>
    public IEnumerator WaitForSeconds(float a_time)
    {
        float time = Time.time;

        while (Skip == false && (Time.time - time) < a_time)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Always true, so callers checking it are never held back.
    /// </summary>
    public bool CanProceed
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Always reports Main; assignments are ignored by the empty setter.
    /// </summary>
    public SelectionCategory SelectionCategory 
    { 
        get
        {
            return SelectionCategory.Main;
        }

        set
        {
        }
    }
}
