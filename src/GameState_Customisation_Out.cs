using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Exit sequence for customisation: swaps the menu, plays the exit camera, fades through the
/// wormhole, unloads the customisation scene, reloads the card table, blends back to the card table
/// or challenge map, then raises OnComplete.
/// </summary>
public class GameState_Customisation_Out : GameState, ITransition
{
    public delegate void OnCompleteDelegate();
    /// <summary>
    /// Static, so a handler set from elsewhere is raised at the end of any exit sequence. A null
    /// handler is skipped.
    /// </summary>
    public static OnCompleteDelegate OnComplete { get; set; }

    [SerializeField] private CustomisationHelper m_CustomisationHelper;

    [SerializeField] private Menu m_customisationMenu;

    [SerializeField]
    private Camera m_cardTable3DUICamera;

    [Header("Scene Exit")]
    [SerializeField] private AnimatedCamera m_animatedExitCamera;

    private bool m_waitForReturn = false;

    protected override void OnEnter()
    {
        Debug.Log("GameState_Customisation_Out.OnEnter");

        // Stays disabled for the whole exit sequence; only OnExit turns it back on.
        UIInputManager.DisableCursor = true;


        StartCoroutine(Startup());
    }

    protected override void OnExit()
    {
        Debug.Log("GameState_Customisation_Out.OnExit");

        // Startup pushes this menu, so leaving the state removes it again.
        MenuManager.Instance.Pop(m_customisationMenu.Priority);

        // Cursor disabled during transition to prevent mouse hover from immediately transitioning cursor back
        UIInputManager.DisableCursor = false;
    }

   


    private IEnumerator Startup()
    {
        // Each step is retried every frame until the menu manager accepts it. The pop always
        // completes before the push starts.
        while (!MenuManager.Instance.Pop(m_customisationMenu.Priority))
            yield return null;

        while (!MenuManager.Instance.Push(m_customisationMenu))
            yield return null;

        // The exit camera blend must finish before the wormhole fade begins.
        yield return StartCoroutine(LevelTransition());

        // This is where the fade happens, not in level out
        yield return StartCoroutine(OnPostCleanupComplete());
    }

    private IEnumerator LevelTransition()
    {
        // Posted before any transition work, so the time spent on the exit sequence is not
        // counted.
        Analytics.PostCustomisationDuration(CustomisationManager.Instance.Timer);

        // Ease out background skybox lighting.
        m_CustomisationHelper.TransitionSceneOut();

        AnimatedCamera camera = Instantiate(m_animatedExitCamera);
        // With worldPositionStays false, the prefab's transform is kept as a local offset from the
        // customisation manager.
        camera.transform.SetParent(CustomisationManager.Instance.transform, false);
        // Skip is always false here, so the exit camera animation is never cut short.
        StartCoroutine(camera.Play(this));

        // Blends from static orbiting camera to customisation camera. Will be deactivated after leaving combat or challenge map.
        Fentera.Cameras.PlayerCamera.Instance.SetBlendFrom(camera);
        // Instant blending is on only while this loop waits, and is switched back off right after.
        Fentera.Cameras.PlayerCamera.Instance.InstantBlend = true;

        while (Fentera.Cameras.PlayerCamera.Instance.IsActiveCameraBlending)
        {
            yield return null;
        }

        Fentera.Cameras.PlayerCamera.Instance.InstantBlend = false;

        yield break;
    }


    private IEnumerator OnPostCleanupComplete()
    {
        // Ensure no Vsync adaptive override during transition
        Fentera.Graphics.VsyncManager.SyncToRefreshOverrride = true;

        // Force one frame without adaptive sync, to allow the wormhole mesh to be drawn at the same time as setting vsync to half framerate
        yield return null;

        // Extra pre-frame so mesh wormhole can be drawn before animation
        StartCoroutine(UI3D.Instance.Wormhole.DisplayPreWormholeMesh());
        // The pre-wormhole mesh coroutine is not awaited. This fixed half second is the time it
        // gets before the transition starts.
        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(UI3D.Instance.BeginWormholeTransition(MeshWormhole.Direction.Out, Fentera.Cameras.PlayerCamera.Instance.CameraFadeComponent));

        yield return UI3D.Instance.FadeMeshWormholeIn();

        if (CardCamera.Instance)
        {
            CardCamera.Instance.UsePlayerCamera = false;
        }

        yield return null;

        // The card table UI camera is switched on before the player camera is switched off, so a
        // camera is always active.
        m_cardTable3DUICamera.gameObject.SetActive(true);
        Fentera.Cameras.PlayerCamera.Instance.gameObject.SetActive(false);

        // By this point, avatar has been moved out of the shared perm scene
        // Unload the customisation scene
        Scene scene = m_CustomisationHelper.CurrentCustomisationScene;

        // Clean up objects that may have been touched during customisation (i.e. Card Controller)
        m_CustomisationHelper.CleanCustomisation();

        // The scene reference is captured before cleanup. The helper's reference is cleared only
        // after the unload has finished.
        yield return StartCoroutine(GenericSceneLoader.Instance.Unload(scene));

        m_CustomisationHelper.CurrentCustomisationScene = null;

        yield return null;

        // Reload Card Table
        IEnumerator cardTableLoad = CardTableLoader.Instance.LoadRoutine();
        // LoadRoutine may return null. Otherwise it is stepped by hand so each value it yields
        // passes through this coroutine.
        if (cardTableLoad != null)
        {
            while (cardTableLoad.MoveNext())
                yield return cardTableLoad.Current;
        }

        yield return null;

        // Call Show
        UIModels uiModels = UIModels.Instance;
        if (uiModels)
        {
            uiModels.Show();
        }

        // Hide Card Centre Stuff


        if (GameState_Customisation_In.Origin == GameState_Customisation_In.CustomisationOrigin.CardTable)
        {
            DeckManager deckManager = DeckManager.Instance;
            deckManager.HideDecksAndSpreads(false);
            DeckManager.Instance.StatHand.ShowHand(false);
            DeckManager.Instance.PlayerCompanionHand.ShowHand(false);

            yield return null;

            // Show dealer
            Dealer.Instance.PlayAnimation(Dealer.Animation.Idle);
        }
        else if (GameState_Customisation_In.Origin == GameState_Customisation_In.CustomisationOrigin.ChallengeMap)
        {
            if (Map.Instance != null && Map.Instance.PlayerCounter != null)
            {
                Map.Instance.PlayerCounter.Show();
            }
        }

        // Give one frame for anything that needs to update, to update
        yield return null;

        // Environment State - Show Caravan
        if (Fentera.EnvironmentalStates.CaravanEnvironmentStateManager.Instance != null)
        {
            Fentera.EnvironmentalStates.CaravanEnvironmentStateManager.Instance.Show();
        }

        // Defaults to the challenge map exit camera. The card table branch below replaces it with
        // the combat exit camera.
        FixedCamera returnCamera = CardCamera.Instance.ExitCustomisationMapCamera;

        if (GameState_Customisation_In.Origin == GameState_Customisation_In.CustomisationOrigin.CardTable)
        {
            DeckManager deckManager = DeckManager.Instance;

            // Reset Encounter Card position to preven CombatCamera from moving too far.
            for (int index = 0; index < deckManager.EncounterContainer.Cards.Count; index++)
            {
                EncounterCard encounterCard = deckManager.EncounterContainer.Cards[index] as EncounterCard;
                if (encounterCard != null)
                {
                    encounterCard.UpdateRevealedAppearance();
                }
                CardContainer.ArrangeData arrangeData = new CardContainer.ArrangeData();
                arrangeData.Card = encounterCard;
                arrangeData.Cards = deckManager.EncounterContainer.Cards;
                arrangeData.Parent = deckManager.CombatIntroContainer.transform;
                arrangeData.Layout = deckManager.CombatIntroContainer.Layout;
                // A zero duration places each card at once, so later camera work sees final
                // positions.
                arrangeData.Duration = 0f;

                CardContainer.ArrangeCard(arrangeData);
            }

            deckManager.FriendlyContainer.RepositionCards();
            deckManager.EnemyContainer.RepositionCards();
            deckManager.DisplayContainer.RepositionCards();

            // Reset Player Loadout to leftside
            deckManager.StatHand.Container.RepositionCards();
            deckManager.StatHand.RefreshStatHand();

            returnCamera = CardCamera.Instance.ExitCombatCamera;
        }

        // CustomisationMapCamera lives on combat and challenge camera, therefore adding the appropriate one. No need to activate again.
        CardCamera.Instance.Add(returnCamera);

        yield return null;

        // UI cameras are re-enabled only outside dev runs.
        if (!Game.IsDevRun)
        {
            UI2D.Instance.UICamera.enabled = true;
            UI3D.Instance.UICamera.enabled = true;
        }

        yield return UI3D.Instance.FadeMeshWormholeOut(UI3D.Instance.UICameraFade);

        // Handle Delayed Events
        m_waitForReturn = false;

        if (GameState_Customisation_In.Origin == GameState_Customisation_In.CustomisationOrigin.CardTable)
        {
            // Encounter Card Return Animation and Dealer Animation

            Encounter.Instance.Card.TriggerEffect("exit_combat_portal");
            Dealer.Instance.PlayAnimation(Dealer.Animation.CombatOutro);
            DeckManager.Instance.EncounterContainer.RepositionCards(1.5f, 0.5f);
        }
        else
        {
            Card card = DeckManager.Instance.ChallengeMapCampIntroContainer.TopCard;

            if (card != null)
            {
                card.TriggerEffect("exit_combat_portal");
                // The flag holds the wait loop below until ReturnCampCard clears it. With these
                // values that is 1.5 + 2.0 = 3.5 seconds after this point.
                m_waitForReturn = true;
                StartCoroutine(ReturnCampCard(card, 1.5f, 2.0f));
            }
        }

        // Return to Challenge or Card Table
        CardCamera.Instance.Remove(returnCamera, 2.0f);

        // Completion waits for three things: the camera blend back, the encounter card reposition,
        // and the camp card return.
        while (CardCamera.Instance.IsActiveCameraBlending || DeckManager.Instance.EncounterContainer.IsTransitioning() || m_waitForReturn)
        {
            yield return null;
        }

        // Handles customisation from card table only (exit card)
        GameState_Customisation_In.Origin = GameState_Customisation_In.CustomisationOrigin.CardTable;

        // Raised before the vsync override is released.
        if (OnComplete != null)
        {
            OnComplete();
        }

        // Releases the override set at the start of this sequence; it stays set for the whole
        // transition.
        Fentera.Graphics.VsyncManager.SyncToRefreshOverrride = false;
    }


    /// <summary>
    /// Waits the delay, discards the card over the given time, then waits that same time before
    /// releasing the wait flag.
    /// </summary>
    private IEnumerator ReturnCampCard(Card a_card, float m_delay, float m_time)
    {
        yield return new WaitForSeconds(m_delay);
        Card.Discard(a_card, ChallengeMap.Instance.ChallengeCardContainer, m_time);

        yield return new WaitForSeconds(m_time);
        m_waitForReturn = false;
    }

    /// <summary>
    /// Always false, so WaitForSeconds always runs its full duration.
    /// </summary>
    public bool Skip
    {
        get { return false; }
    }

    /// <summary>
    /// Measured in scaled Time.time. A zero or negative time finishes without yielding a frame.
    /// </summary>
    public IEnumerator WaitForSeconds(float a_time)
    {
        float time = Time.time;
        while (!Skip && Time.time - time < a_time)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Always true, so callers waiting on this transition never block.
    /// </summary>
    public bool CanProceed
    {
        get { return true; }
    }
}
