/*
 * Drives the player-customisation scene and the first-time gender pick from one scene-level
 * singleton. Scene customisation runs as SetupSceneCustomisation (spawns the UI and camera and
 * subscribes to completion), then StartSceneCustomisation (raises the wait flag and plays the
 * intro), while a caller yields on DoSceneCustomisation until the UI reports completion;
 * CleanCustomisation then tears it down. InitialGenderChoice spawns gender cards, deals them into
 * a carousel, waits for OnAcceptZoom to clear its flag, then discards the cards and applies
 * default appearance values. SetCustomisation and SetCustomisationOption write chosen values into
 * the profile.
 */
using Fentera;
using Fentera.Cameras;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomisationHelper : MonoBehaviour
{
	[SerializeField]
	private Scene[] m_CustomisationScenes = null;
	[SerializeField]
	private Menu m_CustomisationMenu = null;
	[SerializeField]
	private Menu m_StartOutMenu = null;
	[SerializeField]
	private Transform m_dialog3DContainer = null;
	[SerializeField]
	private Transform m_cameraContainer = null;

	[Header("Initial Gender Choice")]
	[SerializeField]
	private Menu m_genderChoiceMenu = null;
	[SerializeField]
	private CardContainer m_startingContainer = null;
	[SerializeField]
	private CarouselBrowser m_carouselBrowser = null;
	[SerializeField]
	private CardSet m_genderCardSet = null;
	[SerializeField]
	private FixedCamera m_genderChoiceCamera = null;
	[SerializeField]
	private Transition m_topBarTransition = null;
	[SerializeField]
	private Transition m_bottomBarTransition = null;
	[SerializeField]
	private float m_genderLookTime = 1.5f;

	[Header("Default Equipment Cards")]
	[SerializeField]
	private EquipmentCard m_hoodDisguise = null;
	[SerializeField]
	private EquipmentCard m_armorDisguise = null;
	[SerializeField]
	private EquipmentCard m_defaultArmor = null;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so the last instance to wake is the one returned.
	/// </summary>
	private static CustomisationHelper m_instance = null;

	public static CustomisationHelper Instance => m_instance;
	public Scene[] CustomisationScenes { get { return m_CustomisationScenes; } }
	public CardSet GenderCardSet { get { return m_genderCardSet; } }
	public EquipmentCard HoodDisguise => m_hoodDisguise;
	public EquipmentCard ArmorDisguise => m_armorDisguise;
	public EquipmentCard DefaultArmor=> m_defaultArmor;
	public PlayerCamera CustomisationCamera => m_customisationCamera;
	public Scene CurrentCustomisationScene { get; set; }
	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so with three scenes the index is
	/// 0, 1 or 2; the array needs at least one entry.
	/// </summary>
	public Scene RandomCustomisationScene
	{
		get
		{
			return m_CustomisationScenes[UnityEngine.Random.Range(0, m_CustomisationScenes.Length)];
		}
	}
	public Menu CustomisationMenu { get { return m_CustomisationMenu; } }
	public FixedCamera GenderChoiceCamera { get { return m_genderChoiceCamera; } }

	/// <summary>
	/// Raised by StartSceneCustomisation and cleared by HandleOnCustomisationComplete;
	/// DoSceneCustomisation yields until it is false.
	/// </summary>
	private bool m_waitForCusomisation = false;
	private UICustomisation m_customisationUI;
	/// <summary>
	/// Gender cards made by SpawnCards; set back to null once OnCardChosen has discarded them.
	/// </summary>
	private List<Card> mCards = null;
	/// <summary>
	/// Raised by InitialGenderChoice before it waits, and cleared by OnAcceptZoom once a card is
	/// accepted.
	/// </summary>
	private bool mWaitingForGenderChoice = false;
	private PlayerCamera m_customisationCamera;
	/// <summary>
	/// Kept so a new look blend can stop the previous one, leaving only one coroutine writing the
	/// animator float.
	/// </summary>
	private Coroutine m_dealerLookCoroutine;
	/// <summary>
	/// Blend target for the dealer's "GenderCardSelectionValue" parameter: -1 for the carousel's
	/// top card, +1 for any other.
	/// </summary>
	private float m_targetGenderLookDirection;
	private float m_currentGenderLookDirection;

	private void Awake()
	{
		m_instance = this;
	}

	private void OnDestroy()
	{
		m_instance = null;
	}

	private void HandleOnCustomisationComplete()
	{
		m_waitForCusomisation = false;
	}

	/// <summary>
	/// Must run before StartSceneCustomisation and DoSceneCustomisation, since both use
	/// m_customisationUI and rely on the completion subscription made here. It also disables the
	/// UI3D camera.
	/// </summary>
	public void SetupSceneCustomisation(UICustomisation.CustomisationSettings a_Settings)
	{
		UI3D.Instance.UICamera.enabled = false;

		m_customisationUI = ObjectUtils.Instantiate(CustomisationManager.Instance.UICustomisationPrefab, CustomisationManager.Instance.CardContainer, true);
		m_customisationCamera = GameObject.Instantiate(CustomisationManager.Instance.CustomisationCameraPrefab);

		m_customisationUI.OnCustomisationComplete += HandleOnCustomisationComplete;
		m_customisationUI.InitFromSettings(a_Settings);
	}

	public void StartSceneCustomisation()
	{
		// The flag is raised before the intro starts; if DoSceneCustomisation polled while it was
		// still false, its wait would end at once.
		m_waitForCusomisation = true;
		StartCoroutine(DoTransitionIn());
	}

	private IEnumerator DoTransitionIn()
	{
		// A profile whose ethnicity has never been set gets the fool introduction, which skips the
		// ShowCharacter call made on the default path.
		bool foolDisguise = !ProfileManager.Instance.Profile.CustomisationData.EthnicitySet;
			
		if (foolDisguise)
		{
			yield return StartCoroutine(m_customisationUI.DoFoolIntroduction());
		}
		else
		{
			yield return StartCoroutine(m_customisationUI.DoDefaultIntroduction());
			m_customisationUI.ShowCharacter(true);
		}

		m_customisationUI.DealCardsToStacks();

		// Cards are dealt only after the introduction finishes; the card wait runs as a separate
		// coroutine, so this one ends without waiting for it.
		StartCoroutine(WaitForCards());
	}

	private IEnumerator WaitForCards()
	{
		yield return StartCoroutine(m_customisationUI.WaitForCards());
		// Head movement and the customisation itself start only after the UI's own card wait
		// completes.
		m_customisationUI.Model.ToggleHeadMover(true);
		m_customisationUI.StartCustomisation();
	}

	public IEnumerator DoSceneCustomisation()
	{
		// Push returns false while the menu manager cannot take the menu, so it is retried once
		// per frame.
		while (!MenuManager.Instance.Push(m_CustomisationMenu))
		{
			yield return null;
		}

		while (m_waitForCusomisation)
		{
			yield return null;
		}

		m_customisationUI.OnCustomisationComplete -= HandleOnCustomisationComplete;

		// Returning only after menu transitions settle lets the caller continue from a stable menu
		// stack.
		while (MenuManager.Instance.IsTransitioning)
		{
			yield return null;
		}
	}

	public void TransitionSceneOut()
	{
		m_customisationUI.TransitionSceneOut();
	}

	/// <summary>
	/// Cards are destroyed through the UI before its GameObject is. The manager is destroyed only
	/// if it still exists, and the camera reference is dropped without destroying the camera object
	/// here.
	/// </summary>
	public void CleanCustomisation()
	{
		m_customisationUI.DestroyCards();
		GameObject.Destroy(m_customisationUI.gameObject);
		if (CustomisationManager.Instance != null)
		{
			GameObject.Destroy(CustomisationManager.Instance.gameObject);
		}
		m_customisationCamera = null;
		CurrentCustomisationScene = null;
	}

	/// <summary>
	/// Each category is copied from the values into the profile only where its settings flag marks
	/// it as user-set. After the async save starts, the player's live customisation is cleared and
	/// re-initialised.
	/// </summary>
	public static void SetCustomisation(UICustomisation.CustomisationSettings a_settings, CustomisationValues a_values)
	{
		var profileCustomisation = ProfileManager.Instance.Profile.CustomisationData;
		SetCustomisationOption(CustomisationCard.CustomisationType.Gender, a_settings.Gender, a_values.GetValue(CustomisationCard.CustomisationType.Gender), ref profileCustomisation.Gender, ref profileCustomisation.GenderSet);
		SetCustomisationOption(CustomisationCard.CustomisationType.Origin, a_settings.Origin, a_values.GetValue(CustomisationCard.CustomisationType.Origin), ref profileCustomisation.Ethnicity, ref profileCustomisation.EthnicitySet);
		SetCustomisationOption(CustomisationCard.CustomisationType.Style, a_settings.Style, a_values.GetValue(CustomisationCard.CustomisationType.Style), ref profileCustomisation.Style, ref profileCustomisation.StyleSet);
		SetCustomisationOption(CustomisationCard.CustomisationType.Sigil, a_settings.Sigil, a_values.GetValue(CustomisationCard.CustomisationType.Sigil), ref profileCustomisation.Sigil, ref profileCustomisation.SigilSet);
		SetCustomisationOption(CustomisationCard.CustomisationType.Colour, a_settings.Colour, a_values.GetValue(CustomisationCard.CustomisationType.Colour), ref profileCustomisation.Colour, ref profileCustomisation.ColourSet);
		SetCustomisationOption(CustomisationCard.CustomisationType.HairColour, a_settings.Style, a_values.GetValue(CustomisationCard.CustomisationType.HairColour), ref profileCustomisation.HairColour, ref profileCustomisation.HairColourSet);
		SetCustomisationOption(CustomisationCard.CustomisationType.Warpaint, a_settings.Style, a_values.GetValue(CustomisationCard.CustomisationType.Warpaint), ref profileCustomisation.Warpaint, ref profileCustomisation.WarpaintSet);
		SetCustomisationOption(CustomisationCard.CustomisationType.WarpaintColour, a_settings.Style, a_values.GetValue(CustomisationCard.CustomisationType.WarpaintColour), ref profileCustomisation.WarpaintColour, ref profileCustomisation.WarpaintColourSet);
	
		Debug.Log("Saving Customisation");
		ProfileManager.Instance.SaveAsync(true);
		Player.Instance.Customisation.Clear();
		Player.Instance.Customisation.Init();

	}

	/// <summary>
	/// Does nothing unless a_setByUser. Otherwise it writes the value and reports it to analytics
	/// only when it differs or the option has never been set, passing whether this is the first
	/// setting. Example: Gender 0 with GenderSet true and a_value 0 changes nothing; a_value 1
	/// posts (Gender, 1, false) and stores 1.
	/// </summary>
	public static void SetCustomisationOption(CustomisationCard.CustomisationType a_type, bool a_setByUser, int a_value, ref int a_profileValue, ref bool a_profileSet)
	{
		if (a_setByUser)
		{
			if (a_value != a_profileValue || !a_profileSet)
			{
				Analytics.PostCustomisationChange(a_type, a_value, !a_profileSet);
				if (!a_profileSet)
				{
					a_profileSet = true;
				}
				a_profileValue = a_value;
			}
		}
	} 

	/// <summary>
	/// The order is fixed: the dealer look parameter resets to 0 and the gender camera blends in
	/// over 4 seconds before the menu push. Cards are spawned, then dealt one frame later, and
	/// input is attached only after both containers finish their card transitions and any voice
	/// clip has ended.
	/// </summary>
	public IEnumerator InitialGenderChoice()
	{
		Dealer.Instance.PlayAnimation(Dealer.Animation.GenderCardSelection);
		Dealer.Instance.Animator.SetFloat("GenderCardSelectionValue", 0f);
		CardCamera.Instance.Add(m_genderChoiceCamera, 4f);
		while (!MenuManager.Instance.Push(m_genderChoiceMenu)) { yield return null; }

		SpawnCards();

		yield return null;

		DealCards();

		yield return StartCoroutine(m_carouselBrowser.Container.WaitForCardTransitions());
		yield return StartCoroutine(DeckManager.Instance.TableChallengeContainer.WaitForCardTransitions());

		while (Voice.Instance.CurrentClip != null) { yield return null; }

		m_topBarTransition.SetAutoHide(false);
		m_bottomBarTransition.SetAutoHide(false);

		// The first dealt card becomes the default selection, so the set must produce at least one
		// card.
		m_carouselBrowser.Container.SelectableGroup.DefaultSelectable = m_carouselBrowser.Container.Cards[0].Selectable;
		SetupBrowser();

		// OnAcceptZoom clears this flag from the carousel's selection event, which lets the
		// coroutine continue.
		mWaitingForGenderChoice = true;
		while (mWaitingForGenderChoice) { yield return null; }

		yield return StartCoroutine(OnCardChosen());

		Dealer.Instance.PlayAnimation(Dealer.Animation.GenderCardSelectionComplete);
		while (!MenuManager.Instance.PopAll(MenuManager.StackPriority.Primary)) { yield return null; }

		Map.Instance.RefreshPlayerCounter();

		// Defaults are applied after OnAcceptZoom has stored the chosen gender and re-initialised
		// the player.
		SetDefaultCustomisationOptions();

		Intro.Instance.EndAttract();
		Intro.Instance.Clean();

		DeckManager.Instance.HidePlayerHand(false, false);

		// The gender camera blends out over 3 seconds, and the coroutine ends only after the blend
		// completes.
		CardCamera.Instance.Remove(m_genderChoiceCamera, 3f);
		yield return StartCoroutine(CardCamera.Instance.WaitForBlend());
	}

	/// <summary>
	/// Picks a random ethnicity over every value of PlayerEthnicity (with four values the result is
	/// 0 to 3), then sets colour 0 and style 1, clears the matching live parts and re-initialises
	/// the player.
	/// </summary>
	private void SetDefaultCustomisationOptions()
	{
		
		int numEthnicities = Enum.GetValues(typeof(PlayerEthnicity)).Length;

		ProfileManager.Instance.Profile.CustomisationData.Ethnicity = UnityEngine.Random.Range(0, numEthnicities);
		ProfileManager.Instance.Profile.CustomisationData.Colour = 0;
		Player.Instance.Customisation.ClearEthnicity();

        if (Player.Instance.Customisation.Gender == PlayerGender.Male)
        {
            ProfileManager.Instance.Profile.CustomisationData.Style = 1;
            Player.Instance.Customisation.ClearStyle();
        }
        else
		{
            ProfileManager.Instance.Profile.CustomisationData.Style = 1;
            Player.Instance.Customisation.ClearStyle();
        }
        Player.Instance.Customisation.Init();
	}

	/// <summary>
	/// The carousel's front card is the chosen one. The others are discarded at once, the chosen
	/// card a second later, and the coroutine waits another half second before dropping the list.
	/// </summary>
	private IEnumerator OnCardChosen()
	{
		Card chosenCard = m_carouselBrowser.FrontCard;
		LookAtChosenCard(chosenCard);

		foreach (Card card in mCards)
		{
			if (card != chosenCard)
			{
				Card.Discard(card, 5f);
			}
		}

		yield return new WaitForSeconds(1f);

		Card.Discard(chosenCard, 5f);

		yield return new WaitForSeconds(0.5f);

		mCards = null;
	}

	/// <summary>
	/// Null entries in the card set are skipped, and the shuffle randomises the order in which the
	/// cards are dealt.
	/// </summary>
	private void SpawnCards()
	{
		mCards = new List<Card>();
		foreach (Card setCard in m_genderCardSet.Cards)
		{
			if (setCard != null)
			{
				Card card = Card.Create(setCard, DeckManager.Instance.TableChallengeContainer);
				mCards.Add(card);
			}
		}
		mCards.Shuffle();
	}

	/// <summary>
	/// All spawned cards move to the carousel container in one batch deal lasting 1.75 seconds.
	/// </summary>
	private void DealCards()
	{
		CardBatchDeal.Data data = new CardBatchDeal.Data()
			{
				Cards = mCards,
				ToContainer = m_carouselBrowser.Container,
				Duration = 1.75f
			};

		Card.Deal(data);
	}

	/// <summary>
	/// Unlocks the group, then locks it only if TrySetGroup made it the current group.
	/// </summary>
	private void SetupBrowser()
	{
		m_carouselBrowser.AttachInput();
		m_carouselBrowser.OnFrontCardSelectedEvent += OnFrontCardSelected;
		UISelectableGroup g = m_carouselBrowser.Container.SelectableGroup;
		UISelection.UnlockGroup(g);
		if (UISelection.TrySetGroup(g))
		{
			UISelection.LockGroup(g);
		}
	}

	private void LookAtChosenCard(Card a_card)
	{
		if (a_card == m_carouselBrowser.Container.TopCard)
		{
			m_targetGenderLookDirection = -1f;
		}
		else
		{
			m_targetGenderLookDirection = 1f;
		}
		if (m_dealerLookCoroutine != null)
		{
			StopCoroutine(m_dealerLookCoroutine);
		}
		m_dealerLookCoroutine = StartCoroutine(LerpChoiceDealerLook());
	}

	/// <summary>
	/// Each frame moves the current value by the fraction time/m_genderLookTime of the remaining
	/// gap, so the approach speeds up over the blend. With 1.5 s and 0.75 s elapsed, that frame
	/// covers half the remaining gap. The final write snaps to the exact target.
	/// </summary>
	private IEnumerator LerpChoiceDealerLook()
	{
		m_currentGenderLookDirection = Dealer.Instance.Animator.GetFloat("GenderCardSelectionValue");
		float time = 0;
		while (time < m_genderLookTime)
		{
			m_currentGenderLookDirection = Mathf.Lerp(m_currentGenderLookDirection, m_targetGenderLookDirection, time / m_genderLookTime);
			Dealer.Instance.Animator.SetFloat("GenderCardSelectionValue", m_currentGenderLookDirection);
			time += Time.deltaTime;
			yield return null;
		}
		Dealer.Instance.Animator.SetFloat("GenderCardSelectionValue", m_targetGenderLookDirection);
	}

	/// <summary>
	/// Selection is blocked first, so later carousel input is ignored while the choice is applied.
	/// </summary>
	private void OnFrontCardSelected(Card a_card)
	{
		UISelection.BlockSelection(m_carouselBrowser.Container.SelectableGroup);

		OnAcceptZoom(a_card);
	}

	/// <summary>
	/// Stores the card's gender as a user choice and rebuilds the player's gender. It then detaches
	/// input and unsubscribes so the handler runs once; clearing the flag resumes
	/// InitialGenderChoice.
	/// </summary>
	private void OnAcceptZoom(Card a_card)
	{
		CustomisationCard customisationCard = a_card as CustomisationCard;
		var profileCustomisation = ProfileManager.Instance.Profile.CustomisationData;
		SetCustomisationOption(CustomisationCard.CustomisationType.Gender, true, (int)customisationCard.Gender, ref profileCustomisation.Gender, ref profileCustomisation.GenderSet);
		Player.Instance.Customisation.ClearGender();
		Player.Instance.Customisation.Init();

		m_carouselBrowser.DetachInput();
		m_carouselBrowser.OnFrontCardSelectedEvent -= OnFrontCardSelected;
		mWaitingForGenderChoice = false;
	}

	/// <summary>
	/// Drops the primary menus, sets the static fields of GameState_Customisation_In, and activates
	/// that state. It also subscribes a one-shot handler that returns to GameState_Start when
	/// GameState_Customisation_Out completes.
	/// </summary>
	public void TestCustomisation()
	{
		MenuManager.Instance.PopAll(MenuManager.StackPriority.Primary);

		GameState_Customisation_In.Origin = GameState_Customisation_In.CustomisationOrigin.ChallengeMap;
		GameState_Customisation_In.Target = transform;
		GameState_Customisation_In.Settings = UICustomisation.DEFAULT_SETTINGS;
		GameState_Customisation_Out.OnComplete += HandleOnCustomisationTestComplete;
		Game.Instance.SetActiveGameState<GameState_Customisation_In>();
	}

	private void HandleOnCustomisationTestComplete()
	{
		GameState_Customisation_Out.OnComplete -= HandleOnCustomisationTestComplete;
		Game.Instance.SetActiveGameState<GameState_Start>();
	}
}
