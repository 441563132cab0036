using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fentera.Settings;
using Fentera.EnvironmentalStates;
using Fentera.Cameras;
using Fentera.Graphics;

/// <summary>
/// Game state for leaving a combat level. It runs the end-run menu, unloads the combat scene and
/// its asset bundle, reloads the card table and plays the wormhole transition back.
/// </summary>
public class GameState_Level_Out : GameState, ITransition, IEndRunGameState
{
	[Header("Menus")]
	[SerializeField] private Menu m_defaultMenu;

	[Header("Audio")]
	[SerializeField] private AudioListener m_cardTableAudioListener;

	// Combat 3D UI cameras are disabled and therefore don't need to be the root of a GameObject
	[Header("Cameras")]
	[SerializeField] private Camera m_cardTable3DUICamera;
	[SerializeField] private Camera m_combat3DUICamera;

	[Header("End Run Menus")]
	[SerializeField] private EndRunMenu m_deathWoundsMenu;
	[SerializeField] private EndRunMenu m_forfeitMenu;

	/// <summary>
	/// These static hooks outlive any one instance. OnDestroy clears them so a later run never
	/// invokes targets left over from a destroyed state.
	/// </summary>
	public static OnCleanupDelegate OnCleanup { get; set; }
	public static System.Action<System.Action> OnPostCleanup { get; set; }
	public static OnCompleteDelegate OnComplete { get; set; }

	private void OnDestroy()
	{
		OnCleanup = null;
		OnPostCleanup = null;
		OnComplete = null;
	}

	protected override void OnEnter()
	{
		Debug.Log("GameState_Level_Out.OnEnter");

		// The cursor stays disabled for the whole transition. OnExit restores it.
		UIInputManager.DisableCursor = true;

		StartCoroutine(Startup());
	}

	protected override void OnExit()
	{
		Debug.Log("GameState_Level_Out.OnExit");

		UIInputManager.DisableCursor = false; //restore control for intro
	}

	private IEnumerator Startup()
	{
		if (PerformanceAnalytics.Instance)
		{
			// Stop profiling timer for player run
			PerformanceAnalytics.Instance.StopProfiling();
		}

		// if this is regular run
		if (!Game.IsDevRun)
		{
			MenuManager menuManager = MenuManager.Instance;
			// Regular runs show the end-run menu before music and analytics react to the outcome.
			// Dev runs skip all of this.
			yield return StartCoroutine(menuManager.EndRunMenuManager.PushEndMenu(this));

			PlayerDeathType deathType = Player.Instance.DeathType;
			EncounterMusicManager.Instance.PostCombat(deathType == PlayerDeathType.None);
			if (deathType == PlayerDeathType.None)
			{
				Analytics.PostCombatSuccess();
			}
			else
			{
				Analytics.PostCombatFailure();
			}
		}
		
		PlayerController playerController = PlayerController.Instance;
		if (playerController != null)
		{
			// make sure the player has finished its 'leave americana house' action
			Actor actor = playerController.GetComponent<Actor>();
			IActionLevelOut action = actor.GetRunningAction<IActionLevelOut>();
			// The action is fetched once and polled each frame. If no such action is running,
			// there is no wait.
			while (action != null && !action.IsDone)
			{
				yield return null;
			}
		}
		
		if (OnCleanup != null)
		{
			// Cleanup subscribers are awaited before post-cleanup starts.
			yield return StartCoroutine(OnCleanup(this));
		}
	
		if (OnPostCleanup != null)
		{
			// The subscriber gets the continuation and must call it. Otherwise
			// OnPostCleanupComplete never starts, and calling it twice starts it twice.
			OnPostCleanup(DoOnPostCleanupComplete);
		}
		else
		{
			DoOnPostCleanupComplete();
		}
	}

	private void DoOnPostCleanupComplete()
	{
		StartCoroutine(OnPostCleanupComplete());
	}

	private IEnumerator OnPostCleanupComplete()
	{
		// combat ended so make sure all companions are removed from all decks
		List<Companion> companions = CombatManager.Instance.Companions;
		for (int c = 0; c < companions.Count; c++)
		{
			Companion companion = companions[c];
			companion.OnCleanup();
		}

		// The override is set here and cleared only in Complete, so it stays on until queued stats
		// are applied.
		VsyncManager.SyncToRefreshOverrride = true; //force immediate syncing to refresh rate during transition (don't interpolate) (ex: svGI)

		DeckManager deckManager = DeckManager.Instance;
		Voice.Trigger postTrigger = Voice.Trigger.None;
		// if this is loss flow
		PlayerDeathType deathType = Player.Instance.DeathType;
		
		if (deathType != PlayerDeathType.None)
		{
			UI3D.Instance.Wormhole.SetStyle(MeshWormhole.WormholeStyle.Dark);
		}
		
		// This is not awaited; it runs alongside the 0.5 s wait below.
		StartCoroutine(UI3D.Instance.Wormhole.DisplayPreWormholeMesh());

		yield return new WaitForSeconds(0.5f);

		yield return StartCoroutine(UI3D.Instance.BeginWormholeTransition(MeshWormhole.Direction.Out, Fentera.Cameras.PlayerCamera.Instance.CameraFadeComponent));
		
		yield return UI3D.Instance.FadeMeshWormholeIn();

		if (CardCamera.Instance)
		{
			CardCamera.Instance.UsePlayerCamera = false;
		}
		
		yield return null;

		// We want White noise our of the combat scene during the transition.
		// If we are just testing this scene we wont have audio listener for card table
		if (!Game.IsDevRun && m_cardTableAudioListener != null)
		{
			m_combat3DUICamera.gameObject.SetActive(false);
			m_cardTable3DUICamera.gameObject.SetActive(true);
		}

		// Unload the environmental state
		AsyncOperation unloadStateScenet = EnvironmentStateManager.Instance.UnloadStateScene();
		// A null operation means there is no state scene to wait for.
		if( unloadStateScenet != null )
		{
			yield return unloadStateScenet;
		}

		// LastLoadedSceneName must still name the combat scene here. The scene is unloaded before
		// the player controller is cleared and before its asset bundle is unloaded.
		AsyncOperation combat = UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(LevelManager.Instance.LastLoadedSceneName);
		while (!combat.isDone)
		{
			yield return null;
		}

		Player.Instance.ClearPlayerController();

		// Hack fix for mipmap texture save and swap issue after clearing AI level data
		foreach (AIRef aiRef in AssetManager.Instance.AIRefs.Assets)
		{
			aiRef.ClearPreload();
		}

		// Unload the asset bundle associated with the level scene. All references should be cleared.
		AssetBundleManager.Instance.UnloadAssetBundle(LevelManager.Instance.LastLoadedSceneAssetBundle);

		yield return null;
		InputHintsUI.StopActiveHint();
		foreach (InControl.InputDevice device in InControl.InputManager.Devices)
		{
			if (device != null)
			{
				device.StopVibration();
			}
		}

		// The loader is stepped inside this coroutine so its yields pass through in order. A null
		// routine loads nothing.
		System.Collections.IEnumerator cardTableLoad = CardTableLoader.Instance.LoadRoutine();
		if (cardTableLoad != null)
			while (cardTableLoad.MoveNext())
				yield return cardTableLoad.Current;

		yield return null;
		Trap.LevelHasTraps = false;

		// This resets any time scale change left over from combat before the card table resumes.
		Game.Instance.TimeScale = 1;

		if (!Game.IsDevRun) // dev run done in 'CardTableLoader'
		{
			LightGroup defaultLights = UI3D.Instance.DefaultLights;
			LightGroup actionLights = UI3D.Instance.ActionLights;
			if (defaultLights != null)
			{
				defaultLights.gameObject.SetActive(true);
			}
			actionLights.gameObject.SetActive(false);
		}

		yield return null;

		UIModels uiModels = UIModels.Instance;
		if (uiModels)
		{
			uiModels.Show();
		}

		deckManager.HideDecksAndSpreads(false);
		

		yield return null;

		Dealer.Instance.PlayAnimation(Dealer.Animation.Idle);

		yield return null;

		if (Fentera.EnvironmentalStates.CaravanEnvironmentStateManager.Instance != null)
		{
			Fentera.EnvironmentalStates.CaravanEnvironmentStateManager.Instance.Show();
		}

		if (!Game.IsDevRun)
		{
			LightingManager.Instance.Preset_CaravanOff.TriggerOff();

			if (deathType == PlayerDeathType.None)
			{
				// Return any remaining encounter to the dungeon deck

				for (int c = 0; c < deckManager.EncounterContainer.Cards.Count; c++)
				{
					Card card = deckManager.EncounterContainer.Cards[c];

					EncounterCard encounterCard = card as EncounterCard;
					if (encounterCard != null)
					{
						encounterCard.UpdateRevealedAppearance(); // update the revealed appearance in encounter before moving it to the side decks
					}

					CardContainer.ArrangeData arrangeData = new CardContainer.ArrangeData();
					arrangeData.Card = card;
					arrangeData.Cards = deckManager.EncounterContainer.Cards;
					arrangeData.Parent = deckManager.CombatIntroContainer.transform;
					arrangeData.Layout = deckManager.CombatIntroContainer.Layout;
					// A zero duration places each card at once rather than animating it.
					arrangeData.Duration = 0.0f;

					CardContainer.ArrangeCard(arrangeData);
				}
			}
			else
			{
				// On death the encounter cards stay in their container and are only repositioned.
				deckManager.EncounterContainer.RepositionCards();
			}

			deckManager.FriendlyContainer.RepositionCards();
			deckManager.EnemyContainer.RepositionCards();
			deckManager.DisplayContainer.RepositionCards();

			deckManager.StatHand.ShowHand(false);
			deckManager.StatHand.Container.RepositionCards();
			deckManager.StatHand.RefreshStatHand();

			yield return null;

			// Return any remaining spawnable to the spawners
			deckManager.ReturnSpawnerCards(DeckManager.Instance.EnemyContainer);
			deckManager.ReturnSpawnerCards(DeckManager.Instance.FriendlyContainer);
		}

		// Need to add an extra camera to go through the wormhole
		CardCamera.Instance.Add(CardCamera.Instance.ExitCombatCamera, 0.0f);

		yield return null;

		if (!Game.IsDevRun)
		{
			UI2D.Instance.UICamera.enabled = true;
			UI3D.Instance.UICamera.enabled = true;

			if (Voice.Instance != null && postTrigger != Voice.Trigger.None)
			{
				Voice.Instance.PostTrigger(postTrigger);
			}
		}

		yield return UI3D.Instance.FadeMeshWormholeOut(UI3D.Instance.UICameraFade);
		
		// The exit camera leaves with a 2 s blend. The wait below holds until that blend ends.
		CardCamera.Instance.Remove(CardCamera.Instance.ExitCombatCamera, 2.0f, 0.0f);

		if (deathType == PlayerDeathType.None)
		{
			Encounter.Instance.Card.TriggerEffect("exit_combat_portal");
			Dealer.Instance.PlayAnimation(Dealer.Animation.CombatOutro);
			deckManager.EncounterContainer.RepositionCards(1.5f, 0.5f);
		}

		// Both the camera blend and the encounter reposition must finish before menus and stats
		// change.
		while (CardCamera.Instance.IsActiveCameraBlending || deckManager.EncounterContainer.IsTransitioning())
		{
			yield return null;
		}

		// The default menu comes back only when no end-run menu is still current.
		if (MenuManager.Instance.EndRunMenuManager.Current == null)
		{
			MenuManager.Instance.Pop(m_defaultMenu.Priority); // aka MenuManager.Instance.PushDefaultMenu();
		}

		Player player = Player.Instance;
		player.SetStatsCombatMode(false);
		// Complete, and with it OnComplete and the vsync reset, runs only once the queued stats
		// have been applied.
		player.ApplyQueuedStats(Complete);
	}

	private void Complete()
	{
		if (OnComplete != null)
		{
			OnComplete();
		}

		VsyncManager.SyncToRefreshOverrride = false;
	}

	public bool Skip
	{
		get { return false; }
	}

	/// <summary>
	/// Time.time is scaled time, so a changed time scale stretches or shrinks this wait. Skip is
	/// always false here, so the full time always elapses.
	/// </summary>
	public IEnumerator WaitForSeconds(float a_time)
	{
		float time = Time.time;
		while (!Skip && Time.time - time < a_time)
		{
			yield return null;
		}
	}

	public bool CanProceed
	{
		get { return true; }
	}

	public Menu DefaultMenu
	{
		get { return m_defaultMenu; }
	}

	/// <summary>
	/// Combat and Wounds share one menu. Any other death type, including None, gives null, meaning
	/// there is no end-run menu.
	/// </summary>
	public EndRunMenu GetEndRunMenu()
	{
		switch (Player.Instance.DeathType)
		{
		case PlayerDeathType.Combat: return m_deathWoundsMenu;
		case PlayerDeathType.Wounds: return m_deathWoundsMenu;
		case PlayerDeathType.Forfeit: return m_forfeitMenu;
		}
		return null;
	}

	public delegate void DealerDefeatedDelegate();  //aka type for lambda parameter
	public delegate IEnumerator LevelOutDelegate();    //aka type for lambda parameter
	public delegate IEnumerator OnCleanupDelegate(ITransition a_transition);  //aka type for lambda parameter
	public delegate void OnCompleteDelegate();  //aka type for lambda parameter
}
