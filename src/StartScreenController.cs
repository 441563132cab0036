/*
 * Drives the start screen as a state machine. Each StartSequence value plays an animation of the
 * same name on the AnimatedProp. Animation events ("ready", "display_dlc", "display_load", "done")
 * come back through OnAnimationEvent and advance the flow. OnProfileReady picks one of two paths:
 * a returning player gets a right-offset camera and a character loaded by the LoadCharacter
 * coroutine, ending in Ready, while a first run gets a centred camera and FoolVignette. Menu
 * actions fade the logo out with TransitionLogo and wait for MenuManager to stop transitioning
 * before switching sequence. The flags m_menuShown, m_displayModDialog and m_sequenceComplete
 * decide what the next "ready" event does and when IsWaiting turns false.
 */
using Fentera;
using Action = System.Action;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class StartScreenController : MonoBehaviour
{
	/// <summary>
	/// SetSequence passes these names through ToString as animation names, so renaming a value
	/// changes which animation plays.
	/// </summary>
	public enum StartSequence
	{
		StartScreen_Loading,
		StartScreen_Ready,
		StartScreen_Ready_Out,
		StartScreen_FoolVignette,
		StartScreen_FoolVignette_Out,
		StartScreen_LoadGame,
		StartScreen_LoadGame_Out,
		StartScreen_LoadGame_Back,
		StartScreen_NewGame_Out,
		StartScreen_DLC
	}

	/// <summary>
	/// Assigned in Awake and nulled in OnDestroy, so Instance is null outside that window.
	/// </summary>
	private static StartScreenController m_instance;

	[SerializeField]
	private Vector2 m_rightAnchor = new Vector2(0.75f, 0.5f);

	[SerializeField]
	private Vector2 m_centreAnchor = new Vector2(0.5f, 0.5f);

	[Header("Logo Speeds")]
	[SerializeField]
	private FadeTimes m_logoFadeTime;

	/// <summary>
	/// Delays and durations for the second logo tween and its effects; m_logoFadeTime times the
	/// first tween.
	/// </summary>
	[SerializeField]
	private FadeTimes m_2FadeTime;
	
	[Header("Components")]
	[SerializeField]
	private CustomisedModelDisplay m_customisedModelDisplay;

	[SerializeField]
	private Camera m_startScreenCamera;

	[SerializeField]
	private AnimatedProp m_sequence;

	[SerializeField]
	private CameraAnchor m_cameraAnchor;

	[SerializeField]
	private Fentera.EnvironmentalStates.EnvironmentStateManager m_environmentStateManager;

	[Header("Containers")]
	[SerializeField]
	private Transform m_logoTargetPosition;
	
	[SerializeField]
	private Transform m_logoStartPosition;

	[Header("Objects")]
	[SerializeField]
	private Transform m_logoTransform;
	
	[SerializeField]
	private ShaderPropertyTween m_logoTween;

	[SerializeField]
	private ShaderPropertyTween m_logoTween2;

	[SerializeField]
	private MaterialColourTween m_logoTween3;

	[SerializeField]
	private Light[] m_logoLights;

	[SerializeField]
	private Logo m_defaultLogo;

	[SerializeField]
	private Logo m_chineseLogo;

	[SerializeField]
	private bool m_allowLanguageSwitching;

	[Header("Customisation")]
	[SerializeField]
	[AssetBundleLink(typeof(PlayerGenderSet), "player_gender_female", true)]
	private string m_femaleGenderSet;

	[SerializeField]
	[AssetBundleLink(typeof(PlayerGenderSet), "player_gender_male", true)]
	private string m_maleGenderSet;
	
	[Header("Audio")]
	[SerializeField]
	private GameObject m_audioContainer;

	[SerializeField]
	private SceneMusic m_sceneMusic;

	/// <summary>
	/// The last sequence given to SetSequence; NewGame and StartGame branch on it, and LateUpdate
	/// checks it.
	/// </summary>
	private StartSequence m_sequencePosition;
	/// <summary>
	/// Set by the "done" animation event or by StartGame from an invalid state; IsWaiting returns
	/// its negation.
	/// </summary>
	private bool m_sequenceComplete;
	private bool m_isFirstRun;
	/// <summary>
	/// Once true, the next "ready" event starts the game instead of showing the menu. It is cleared
	/// whenever the flow returns through LoadGame_Back.
	/// </summary>
	private bool m_menuShown;
	/// <summary>
	/// Set when a modded save slot is loaded, so the next "ready" event opens the mod dialog
	/// instantly instead of showing the menu.
	/// </summary>
	private bool m_displayModDialog;
	private bool m_logoVisible;
	private Logo m_currentLogo;
	/// <summary>
	/// Set after the first hide, so every later TransitionLogo call halves all its delays and
	/// durations.
	/// </summary>
	private bool m_logoDisplayed;
	
	public static StartScreenController Instance
	{
		get { return m_instance; }
	}

	public StartSequence Sequence
	{
		get { return m_sequencePosition; }
	}

	public bool IsFirstRun
	{
		get { return m_isFirstRun; }
	}
	
	private void Awake()
	{
		m_instance = this;
		m_sequenceComplete = false;
		m_menuShown = false;
		
		// Hides the Chinese container and records the default logo as current, so SetLogo compares
		// against a known state.
		m_chineseLogo.LogoContainer.SetActive(false);
		m_currentLogo = m_defaultLogo;
		UpdateLanguage();
		
		// The logo lights stay off until TransitionLogo shows the logo.
		foreach (Light light in m_logoLights)
		{
			light.enabled = false;
		}

		// Fix for scene reloads not working since the wtsa component is not initialized.
		if (StartScreenHelper.Instance != null)
		{
			StartScreenHelper.Instance.StartScreen.InitAnchors();
		}
	}

	private void OnDestroy()
	{
		m_instance = null;
	}

	private void LateUpdate()
	{
		// The camera follows its anchor only while the logo is visible and the sequence is
		// Loading, Ready or FoolVignette.
		if (m_logoVisible)
		{
			if (m_sequencePosition == StartSequence.StartScreen_Ready || 
				m_sequencePosition == StartSequence.StartScreen_FoolVignette || 
				m_sequencePosition == StartSequence.StartScreen_Loading)
			{
				m_cameraAnchor.UpdatePosition();
			}
		}
	}

	public IEnumerator Preload()
	{
		// Preloads male and then female models in turn, each finishing before the next begins.
		yield return StartCoroutine(m_customisedModelDisplay.Preload(PlayerGender.Male, m_maleGenderSet, PlayerEthnicity.African, 1));
		yield return StartCoroutine(m_customisedModelDisplay.Preload(PlayerGender.Female, m_femaleGenderSet, PlayerEthnicity.African, 1));
	}
	
	private void UpdateLanguage()
	{
		// Without a LanguageManager the current logo is left as it is.
		if (LanguageManager.Instance != null)
		{
			string currString = LanguageManager.Instance.CurrentLanguage;
			// Only "zh" selects the Chinese logo; every other language code uses the default.
			switch (currString)
			{
				case "zh":
					SetLogo(m_chineseLogo);
					break;
				default:
					SetLogo(m_defaultLogo);
					break;
			}
		}
	}

	private void SetLogo(Logo a_logo)
	{
		// A request for the logo already showing does nothing. Otherwise both branches switch to
		// the new logo, and the first also hides the previous container.
		if (m_currentLogo.LogoContainer != a_logo.LogoContainer)
		{
			if (m_currentLogo.LogoContainer != null)
			{
				m_currentLogo.LogoContainer.SetActive(false);

				m_currentLogo = a_logo;

				m_currentLogo.LogoContainer.SetActive(true);
			}
			else
			{
				m_currentLogo = a_logo;

				m_currentLogo.LogoContainer.SetActive(true);
			}
		}
	}

	public void Display()
	{
		UpdateLanguage();

		m_startScreenCamera.enabled = true;
		m_environmentStateManager.SetFirstState();

		m_audioContainer.gameObject.SetActive(true);
		
		UIManager.Instance.TriggerEffect("start_screen_display");
	}

	public void OnProfileReady()
	{
		// A returning player gets the right-hand camera offset and a loaded character; a new game
		// gets the centred offset, a hidden model and the FoolVignette sequence.
		if (!ProfileUtils.IsNewGame(ProfileManager.Instance.ProfileCollection))
		{
			m_cameraAnchor.SetRelativeOffset(m_rightAnchor);
			m_isFirstRun = false;
			StartCoroutine(LoadCharacter());
		}
		else
		{
			m_cameraAnchor.SetRelativeOffset(m_centreAnchor);
			
			m_customisedModelDisplay.gameObject.SetActive(false);
			m_isFirstRun = true;

			UIManager.Instance.TriggerEffect("start_screen_profile_ready_first");
			SetSequence(StartSequence.StartScreen_FoolVignette);
		}
	}

	private IEnumerator LoadCharacter()
	{
		float startTime = Time.realtimeSinceStartup;
		float endTime = Time.realtimeSinceStartup;
		// A non-null SaveData means a run is in progress; that run's challenge and visible armour
		// then shape the displayed model.
		bool runInProgress = ProfileManager.Instance.Profile.SaveData != null;

		startTime = Time.realtimeSinceStartup;
		if (runInProgress)
		{
			// If the saved challenge id no longer resolves to a ChallengeCard, the first campaign
			// challenge is used instead.
			ChallengeCard challenge = CardManager.Instance.GetCardById(ProfileManager.Instance.Profile.SaveData.ChallengeCardData.Id) as ChallengeCard;
			if (challenge == null)
			{
				// Back out protection
				challenge = ChallengeManager.Instance.FirstCampaignChallengeCard;
			}
			Player.Instance.InitForCustomisation(challenge.ChallengePrefab);
			EquipVisibleGear();
		}

		endTime = Time.realtimeSinceStartup;
		Debug.Log("[TIME] Init Run in Progress: " + (endTime - startTime));

		startTime = Time.realtimeSinceStartup;
		Player.Instance.Customisation.Init();
		yield return StartCoroutine(Player.Instance.Customisation.WaitForCache());
		
		endTime = Time.realtimeSinceStartup;
		Debug.Log("[TIME] Customistion Cache: " + (endTime - startTime));

		startTime = Time.realtimeSinceStartup;
		m_customisedModelDisplay.gameObject.SetActive(true);
		// The player's inventory is passed only for a run in progress; otherwise the model starts
		// from null.
		yield return StartCoroutine(m_customisedModelDisplay.InitStartScreenModel(runInProgress ? Player.Instance.InventoryData : null));

		// With no run in progress and no ethnicity chosen yet, the model wears a hood.
		if (!runInProgress && !ProfileManager.Instance.Profile.CustomisationData.EthnicitySet)
		{
			m_customisedModelDisplay.AttachHood();
		}

		if (m_customisedModelDisplay.CurrentModel != null && m_customisedModelDisplay.CurrentModel.Animator != null)
		{
			// AlwaysAnimate keeps the animator running even when the model's renderers are
			// off-screen.
			m_customisedModelDisplay.CurrentModel.Animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		}
		
		// Started without waiting, so the head mover and the ready trigger follow immediately.
		StartCoroutine(m_customisedModelDisplay.SetIdleAnimation());
		
		if (!m_customisedModelDisplay.FoolDisguise)
		{
			m_customisedModelDisplay.CurrentModel.ToggleHeadMover(true);
		}

		endTime = Time.realtimeSinceStartup;
		Debug.Log("[TIME] Customised Model Display: " + (endTime - startTime));

		// A half-second pause separates model setup from the ready effect and the Ready sequence.
		yield return new WaitForSeconds(0.5f);
		UIManager.Instance.TriggerEffect("start_screen_profile_ready");

		SetSequence(StartSequence.StartScreen_Ready);
	}

	private void EquipVisibleGear()
	{
		// Walks the saved inventory and equips only Armour and Helm cards, the gear visible on the
		// model. Ids with no card, and cards that are not equipment, are skipped.
		if( ProfileManager.Instance.Profile.SaveData != null )
		{
			List<Fentera.Data.CardData> cards = ProfileManager.Instance.Profile.SaveData.InventoryCardData;
			foreach( Fentera.Data.CardData cardData in cards )
			{
				Card card = CardManager.Instance.GetCardById( cardData.Id );
				if( card != null )
				{
					EquipmentCard equipCard = card as EquipmentCard;
					if( equipCard != null )
					{
						if( equipCard.EquipmentCategory == Equipment.EquipmentType.Armour || equipCard.EquipmentCategory == Equipment.EquipmentType.Helm)
						{
							// Get equipment upgraded
							EquipmentCard realEquipmentCard = CardManager.Instance.GetCardById( equipCard.CardData.Id ) as EquipmentCard;
							Inventory.Equip(Player.Instance.InventoryData, realEquipmentCard.EquipmentCategory, realEquipmentCard.Equipment);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Anchors the UI element to the logo target as seen through the start-screen camera.
	/// </summary>
	public void SetLogoAnchors(ref WorldToScreenAnchor a_UIAnchor)
	{
		a_UIAnchor.Set(m_startScreenCamera, m_logoTargetPosition.gameObject);
	}

	private void OnAnimationEvent(AnimatorEvents a_animatorEvents, AnimationEvent a_event)
	{
		string param = a_event.stringParameter;
		switch (param)
		{
			case "ready":
				// A "ready" event has three outcomes: start the game once the menu has shown, open
				// the mod dialog at once after a modded slot load, or fade the logo in and show
				// the menu.
				if (m_menuShown)
				{
					StartGame();
				}
				else
				{
					if (m_displayModDialog)
					{
						m_displayModDialog = false;
						OpenMods(ProfileManager.Instance.SaveSlot, true);
					}
					else
					{
						UIManager.Instance.TriggerEffect("start_screen_ready");
						UpdateLanguage();
						TransitionLogo(true, DisplayMenuUI);
					}
				}
				break;
			case "display_dlc":
				StartScreenHelper.Instance.AddonContent.Open(HandleOnAddonContentClose);
				break;
			// Opens the save slot selector once the load animation reaches its event.
			case "display_load":
				DoLoadGame();
				break;
			case "done":
				m_sequenceComplete = true;
				break;
		}
	}

	private void DisplayMenuUI()
	{
		StartScreenHelper.Instance.StartScreen.OnReady();
		m_menuShown = true;

		// A voice line plays when SaveScum.Check reports true; the record is cleared either way.
		if (SaveScum.Check())
		{
			Voice.Instance.PostTrigger(Voice.Trigger.SaveScum);
		}
		SaveScum.Clear();
	}

	public void SetSequence(StartSequence a_sequence)
	{
		Debug.Log("[StartScreenController] Setting sequence to " + a_sequence);
		m_sequencePosition = a_sequence;
		// OnAnimationEvent receives the events of the newly played animation.
		m_sequence.PlayAnimation(m_sequencePosition.ToString(), OnAnimationEvent);
	}

	public bool IsWaiting()
	{
		return !m_sequenceComplete;
	}

	public void NewGame()
	{
		// From FoolVignette the game starts directly; from Ready or LoadGame_Back the NewGame_Out
		// sequence plays. In any other state only the logo fades out.
		m_isFirstRun = true;
		TransitionLogo(false, OnLogoHide);
		if (m_sequencePosition == StartSequence.StartScreen_FoolVignette)
		{
			StartCoroutine(WaitForTransition(() =>
			{
				StartGame();
			}));
		}
		else if (m_sequencePosition == StartSequence.StartScreen_Ready || m_sequencePosition == StartSequence.StartScreen_LoadGame_Back)
		{
			StartCoroutine(WaitForTransition(() =>
			{
				SetSequence(StartSequence.StartScreen_NewGame_Out);
			}));
		}
	}

	public void StartGame()
	{
		UIManager.Instance.TriggerEffect("start_screen_exiting");

		m_sceneMusic.TriggerLevelOut();

		// Maps the current sequence to its exit animation. An unexpected state falls back to
		// Ready_Out and marks the sequence complete, so IsWaiting stops reporting true.
		switch (m_sequencePosition)
		{
			case StartSequence.StartScreen_LoadGame:
				SetSequence(StartSequence.StartScreen_LoadGame_Out);
				break;
			case StartSequence.StartScreen_FoolVignette:
				SetSequence(StartSequence.StartScreen_FoolVignette_Out);
				break;
			case StartSequence.StartScreen_Ready:
			case StartSequence.StartScreen_LoadGame_Back:
				SetSequence(StartSequence.StartScreen_Ready_Out);
				break;

			case StartSequence.StartScreen_NewGame_Out:
				//Do nothing, sequence already playing.
				break;

			default:
				Debug.LogError("Trying to start game from invalid state : " + m_sequencePosition);
				SetSequence(StartSequence.StartScreen_Ready_Out);
				m_sequenceComplete = true;
				break;
		}
	}

	public void LoadGame()
	{
		TransitionLogo(false, OnLogoHide);

		StartCoroutine(WaitForTransition(() =>
		{
			SetSequence(StartSequence.StartScreen_LoadGame);
		}));
	}

	/// <summary>
	/// Normally fades the logo out first. With a_instantDisplay the dialog opens at once, as after
	/// a modded slot load where the logo never showed.
	/// </summary>
	public void OpenMods(int a_specificSlot = -1, bool a_instantDisplay = false)
	{
		if (!a_instantDisplay)
		{
			TransitionLogo(false, OnLogoHide);
			
			StartCoroutine(WaitForTransition(() =>
			{
				UIModDialog.Instance.Display(OnCloseMods, OnPlayMods, a_specificSlot);
			}));
		}
		else
		{
			UIModDialog.Instance.Display(OnCloseMods, OnPlayMods, a_specificSlot);
		}
	}

	private void OnCloseMods()
	{
		TransitionLogo(true, DisplayMenuUI);
	}

	private void OnPlayMods()
	{
		// A negative SaveSlot does nothing. A slot without ProfileData counts as a first run and
		// plays NewGame_Out; otherwise the game starts.
		if (ProfileManager.Instance.SaveSlot >= 0)
		{
			Fentera.Data.SlotData slotData = ProfileManager.Instance.ProfileCollection.Slots[ProfileManager.Instance.SaveSlot];
			m_isFirstRun = slotData.ProfileData == null;
			ProfileManager.Instance.SetPlayerProfile(ProfileManager.Instance.SaveSlot);
			
			if (m_isFirstRun)
			{
				SetSequence(StartSequence.StartScreen_NewGame_Out);
			}
			else
			{
				StartGame();
			}
		}
	}

	public void OpenStore(Action a_postTransitionCallback)
	{
		TransitionLogo(false, OnLogoHide);

		StartCoroutine(WaitForTransition(() =>
		{
			// The caller's callback runs after the transition ends and before the DLC sequence
			// begins.
			a_postTransitionCallback();
			
			SetSequence(StartSequence.StartScreen_DLC);
		}));
	}
	/// <summary>
	/// Returns to LoadGame_Back with the menu flag cleared, so that sequence's "ready" event shows
	/// the menu again.
	/// </summary>
	private void HandleOnAddonContentClose()
	{
		m_menuShown = false;
		SetSequence(StartSequence.StartScreen_LoadGame_Back);
	}

	/// <summary>
	/// Polls each frame; the callback runs on the first frame MenuManager is not transitioning,
	/// which can be the first call.
	/// </summary>
	private IEnumerator WaitForTransition(Action a_callback)
	{
		while (MenuManager.Instance.IsTransitioning)
		{
			yield return null;
		}

		a_callback();
	}
	
	private void DoLoadGame()
	{
		// The current slot is captured before selection so a cancelled choice can restore it.
		int currentSlot = ProfileManager.Instance.SaveSlot;

		UISaveSlotSelector.Instance.Init();
		UISaveSlotSelector.Instance.ChooseSlot(() => OnLoadGameComplete(currentSlot), false);
	}
	
	private void OnLoadGameComplete(int a_originalSlot)
	{
		// A negative slot after selection means none was chosen: the original slot and profile are
		// restored and the screen goes back to LoadGame_Back.
		if (ProfileManager.Instance.SaveSlot < 0)
		{
			m_menuShown = false;

			ProfileManager.Instance.SaveSlot = a_originalSlot;
			ProfileManager.Instance.SetPlayerProfile(ProfileManager.Instance.SaveSlot);

			SetSequence(StartSequence.StartScreen_LoadGame_Back);
		}
		else
		{
			Fentera.Data.SlotData slotData = ProfileManager.Instance.ProfileCollection.Slots[ProfileManager.Instance.SaveSlot];
			m_isFirstRun = slotData.ProfileData == null;
			ProfileManager.Instance.SetPlayerProfile(ProfileManager.Instance.SaveSlot);

			if (m_isFirstRun)
			{
				SetSequence(StartSequence.StartScreen_NewGame_Out);
			}
			else
			{
				// A modded slot goes back through LoadGame_Back with m_displayModDialog set, so
				// its "ready" event opens the mod dialog.
				if (slotData.UsesMods)
				{
					m_menuShown = false;
					m_displayModDialog = true;

					SetSequence(StartSequence.StartScreen_LoadGame_Back);
				}
				else
				{
					StartGame();
				}
			}
		}
	}

	/// <summary>
	/// Delay and duration for fading one logo layer in and out.
	/// </summary>
	[Serializable]
	private struct FadeTimes
	{
		public float FadeInDelay;
		public float FadeInTime;
		public float FadeOutDelay;
		public float FadeOutTime;
	}

	/// <summary>
	/// One per-language logo: its container and the three tweens that TransitionLogo drives.
	/// </summary>
	[Serializable]
	private struct Logo
	{
		public GameObject LogoContainer;
		public ShaderPropertyTween m_logoTween;
		public ShaderPropertyTween m_logoTween2;
		public MaterialColourTween m_logoTween3;
	}

	public void TransitionLogo(bool a_show, Action a_callback = null)
	{
		// LateUpdate reads this to decide whether the camera follows its anchor.
		m_logoVisible = a_show;

		if (a_show)
		{
			foreach (Light light in m_logoLights)
			{
				light.enabled = true;
			}
		}

		float delay = a_show ? m_logoFadeTime.FadeInDelay : m_logoFadeTime.FadeOutDelay;
		float delay2 = a_show ? m_2FadeTime.FadeInDelay : m_2FadeTime.FadeOutDelay;
		float time = a_show ? m_logoFadeTime.FadeInTime : m_logoFadeTime.FadeOutTime;
		float time2 = a_show ? m_2FadeTime.FadeInTime : m_2FadeTime.FadeOutTime;
		// On show, the colour tween lasts as long as the second tween's delay plus fade-in: a
		// delay of 0.5 and a fade-in of 1 give 1.5, or 0.75 once the logo has been hidden before.
		// Hide takes no time.
		float time3 = a_show ? delay2 + m_2FadeTime.FadeInTime : 0f;

		if (m_logoDisplayed)
		{
			delay = delay / 2;
			delay2 = delay2 / 2;
			time = time / 2;
			time2 = time2 / 2;
			time3 = time3 / 2;
		}

		m_currentLogo.m_logoTween.LerpToValue(a_show ? 1 : 0, time, delay);
		// Only the second tween carries the callback, so callers continue when it finishes.
		m_currentLogo.m_logoTween2.LerpToValue(a_show ? 1 : 0, time2, delay2, a_callback);


		if (a_show)
		{
			m_currentLogo.m_logoTween3.Show(time3);
		}
		else
		{
			m_currentLogo.m_logoTween3.Hide();
		}

		// Each UI effect fires after the same delay as its matching tween.
		StartCoroutine(TriggerEffect(a_show ? "start_screen_logo_show" : "start_screen_logo_hide", delay)); 
		StartCoroutine(TriggerEffect(a_show ? "start_screen_logo_2_show" : "start_screen_logo_2_hide", delay2));

		// Lights are not switched off here; callers pass OnLogoHide as the callback for that.
		if (!a_show)
		{
			m_logoDisplayed = true;
		}
	}

	private IEnumerator TriggerEffect(string a_effect, float a_delay)
	{
		float elapsedTime = 0f;
		// Counts scaled frame time, so it follows Time.timeScale; a delay of zero fires at once
		// without yielding.
		while (elapsedTime < a_delay)
		{
			elapsedTime += Time.deltaTime;
			yield return null;
		}

		UIManager.Instance.TriggerEffect(a_effect);
	}

	private void OnLogoHide()
	{
		foreach (Light light in m_logoLights)
		{
			light.enabled = false;
		}
	}
}
