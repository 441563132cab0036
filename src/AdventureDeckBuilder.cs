/*
 * Runs adventure deck building as a queue of modes: trials on their own, or encounters followed by
 * equipment. Build stores the data, hides the hand, pushes the menu and initialises each mode;
 * when all have reported back, NextChoice moves the game from one choice to the next. On each call
 * it returns the offered cards to the pool, retires a finished mode, and either repeats the
 * current mode or takes the next one that can build. Modes call back into PrepareChoiceCards,
 * AddCard and RemoveCard, and browser selections are forwarded to the current mode. When no mode
 * is left, Cleanup discards the modes and deals the adventure card to the encounter container
 * before the caller's callback runs.
 */
#region
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
#endregion


public class AdventureDeckBuilder : MonoBehaviour, ICardProcessorOwner
{
	/// <summary>
	/// The counts and the three card lists are inputs for the modes; this class itself reads only
	/// AdventureCard, during Cleanup.
	/// </summary>
	public class Data
	{
		public AdventureCard AdventureCard;
		public int RequiredEncounterCards;
		public int RequiredEquipmentCards;
		public int BaseTrialDifficulty;
		public int TrialDifficultyOffset;
		public List<TrialCard> OptionalTrialCards = new List<TrialCard>();
		public List<Card> EncounterCardPool = new List<Card>();
		public List<Card> EquipmentCardPool = new List<Card>();
	}

	[SerializeField]
	private AdventureChoice m_adventureChoice;

	[SerializeField]
	private AdventureDeckBuilderModeTrials m_trialsMode;

	[SerializeField]
	private AdventureDeckBuilderModeEncounters m_encountersMode;

	[SerializeField]
	private AdventureDeckBuilderMode m_equipmentMode;

	[SerializeField]
	private UISelectableGroup m_selectableGroup;

	[SerializeField]
	private CardContainer m_poolContainer;

	[SerializeField]
	private AltCardBrowser m_choiceBrowser;

	[SerializeField]
	private AltCardBrowser m_deckBrowser;

	[SerializeField]
	private Menu m_menu;

	[SerializeField]
	private Menu m_inspectMenu;

	[SerializeField]
	private CardInfoPanel m_cardInfoPanel;

	[SerializeField]
	private CardContainerLayout m_zoomLayoutPrefab;

	[SerializeField]
	private CardAttachmentGroup m_cardAttachmentGroup;

	[SerializeField]
	private CardAttachmentGroup m_twitchCardAttachmentGroup;

	[SerializeField]
	private StringLink m_startButtonText;

	[SerializeField]
	private SoundSet m_music;

	[SerializeField]
	private SoundSet m_dealMusic;

	private Data m_buildData;
	private AdventureDeckBuilderMode m_currentMode;
	private Action m_callback;

	/// <summary>
	/// Modes are queued in the order their Init callbacks arrive, which may differ from the order
	/// passed to Build.
	/// </summary>
	private Queue<AdventureDeckBuilderMode> m_modeQueue = new Queue<AdventureDeckBuilderMode>();
	/// <summary>
	/// Finished modes wait here until ApplyCompletedModes applies them and Cleanup discards them.
	/// </summary>
	private List<AdventureDeckBuilderMode> m_completedModes = new List<AdventureDeckBuilderMode>();

	/// <summary>
	/// The processor is ticked every frame in Update, and other code reaches it through the
	/// CardProcessor property.
	/// </summary>
	private CardProcessor m_cardProcessor = new CardProcessor();

	private List<AdventureDeckBuilderMode> m_initialisingModes = new List<AdventureDeckBuilderMode>();

	// Event
	public AdventureDeckBuilderMode.ModeDelegate OnModeSet;

	// Event
	public CardContainer.CardHoveredDelegate OnBrowserCardHoveredEvent;

	// Event
	public Card.CardDelegate OnCardChosen;

	// Event
	public Card.CardDelegate OnCardDismissed;

	public Data BuildData
	{
		get { return m_buildData; }
	}

	public AltCardBrowser ChoiceBrowser
	{
		get { return m_choiceBrowser; }
	}

	public AltCardBrowser DeckBrowser
	{
		get { return m_deckBrowser; }
	}

	public UISelectableGroup SelectableGroup
	{
		get { return m_selectableGroup; }
	}

	public AdventureDeckBuilderModeTrials TrialsMode
	{
		get { return m_trialsMode; }
	}

	public AdventureDeckBuilderMode CurrentMode
	{
		get { return m_currentMode; }
	}

	public SoundSet Music
	{
		get { return m_music; }
	}

	public SoundSet DealMusic
	{
		get { return m_dealMusic; }
	}

	public bool IsActive
	{
		get { return m_currentMode != null; }
	}

	/// <summary>
	/// Built lazily with yield. It returns the first trait of each trial the player already holds,
	/// then the first trait of each card picked in the trials mode's current choice. Cards with no
	/// traits are skipped, and the same trait can be returned more than once.
	/// </summary>
	public IEnumerable<Card.CardTrait> HighlightTraits
	{
		get
		{
			// For trials, show the first (binary a.t.m) trait of the chosen trials
			Trials.Data playerTrials = Player.Instance.TrialsData;
			for (int i = 0; i < playerTrials.TrialCards.Count; ++i)
			{
				TrialCard card = playerTrials.TrialCards[i];
				Card.CardTrait trait = card.CardTraits.FirstOrDefault();
				if (trait != null)
				{
					yield return trait;
				}
			}

			// For trials, show the first (binary a.t.m) trait of your choice if there is a trait
			AdventureDeckBuilderMode.Choice trialsChoice = TrialsMode.CurrentChoice;
			if (trialsChoice != null)
			{
				for (int i = 0; i < trialsChoice.ChosenCards.Count; ++i)
				{
					Card card = trialsChoice.ChosenCards[i];
					Card.CardTrait trait = card.CardTraits.FirstOrDefault();
					if (trait != null)
					{
						yield return trait;
					}
				}
			}
		}
	}

	private void Start()
	{
		m_choiceBrowser.OnPageItemSelected += OnChoiceSelectableSelected;
		m_choiceBrowser.Container.OnCardHoveredEvent += OnBrowserCardHovered;
		m_deckBrowser.Container.OnCardHoveredEvent += OnBrowserCardHovered;
	}

	private void Update()
	{
		m_cardProcessor.Update();
	}

	/// <summary>
	/// The music pushed here is not popped anywhere in this class.
	/// </summary>
	public void BeginAdventureChoice(AdventureChoice.ChoiceData a_data)
	{
		MusicManager.Instance.Push(m_music);

		m_adventureChoice.BeginChoice(a_data);
	}

	public void BuildTrials(Data a_buildData, Action a_callback)
	{
		Build(a_buildData, a_callback, TrialsMode);
	}

	public void BuildEncountersAndEquipment(Data a_buildData, Action a_callback)
	{
		Build(a_buildData, a_callback, m_encountersMode, m_equipmentMode);
	}

	private void Build(Data a_buildData, Action a_callback, params AdventureDeckBuilderMode[] a_modes)
	{
		m_buildData = a_buildData;

		DeckManager.Instance.HidePlayerHand();
		MenuManager.Instance.Push(m_menu);

		m_callback = a_callback;

		// All modes are listed before any Init call, so a mode whose callback fires at once cannot
		// empty the list and trigger NextChoice early.
		foreach (AdventureDeckBuilderMode mode in a_modes)
		{
			m_initialisingModes.Add(mode);
		}

		foreach (AdventureDeckBuilderMode mode in a_modes)
		{
			mode.Init(this, OnModeInit);
		}
	}

	private void OnModeInit(AdventureDeckBuilderMode a_mode)
	{
		m_modeQueue.Enqueue(a_mode);

		m_initialisingModes.Remove(a_mode);

		// NextChoice runs only after the last mode has reported back.
		if (m_initialisingModes.Count == 0)
		{
			NextChoice();
		}
	}

	/// <summary>
	/// Can be called again by a mode for its next round.
	/// </summary>
	public void NextChoice()
	{
		m_cardAttachmentGroup.ClearAttachments();
		m_twitchCardAttachmentGroup.ClearAttachments();

		UI2D.Instance.PrimaryNavBar.ClearF3Button();

		StopTwitchVote();

		// The cards are copied so that dealing them back to the pool does not change the list
		// being looped over.
		List<Card> cards = new List<Card>(m_choiceBrowser.Container.Cards);
		for (int i = 0; i < cards.Count; ++i)
		{
			Card card = cards[i];
			card.PopNew();
		}

		Card.Deal(new CardBatchDeal.Data
		{
			Cards = cards,
			ToContainer = m_poolContainer
		});

		// A mode that is not done stays current and simply begins another choice at the bottom of
		// this method.
		if (m_currentMode != null && m_currentMode.IsDone)
		{
			m_completedModes.Add(m_currentMode);

			SetCurrentMode(null);
		}

		if (m_currentMode == null)
		{
			AdventureDeckBuilderMode nextMode = null;
			// A mode whose CanBuild returns false for the current data is dropped without running
			// and never counts as completed.
			while (m_modeQueue.Count > 0 && nextMode == null)
			{
				nextMode = m_modeQueue.Dequeue();
				if (!nextMode.CanBuild(m_buildData))
				{
					nextMode = null;
					continue;
				}
			}

			if (nextMode != null)
			{
				SetCurrentMode(nextMode);

				// A mode that clears the deck browser first has every completed mode applied, then
				// begins once that sequence finishes.
				if (m_currentMode.ClearDeckBrowser)
				{
					ApplyCompletedModes(() => BeginMode(m_currentMode));
				}
				else
				{
					BeginMode(m_currentMode);
				}
			}
			else
			{
				// When the queue is exhausted, the completed modes are applied and Cleanup runs
				// afterwards.
				ApplyCompletedModes(Cleanup);
			}
		}
		else
		{
			m_currentMode.BeginChoice();
		}
	}

	private void SetCurrentMode(AdventureDeckBuilderMode a_mode)
	{
		m_currentMode = a_mode;

		if (OnModeSet != null)
		{
			OnModeSet(a_mode);
		}

		// Deck cards can be selected for removal only while the mode allows it; with no mode or no
		// removal, the select action is cleared.
		Action<UISelectable> selectableAction = null;
		if (a_mode != null && a_mode.CanRemove)
		{
			selectableAction = OnDeckSelectableSelected;
		}
		m_deckBrowser.Container.SelectableGroup.SelectAction = selectableAction;
	}

	private void BeginMode(AdventureDeckBuilderMode a_mode)
	{
		// The layout is sized for the existing cards plus the ones being dealt in, before the deal
		// starts.
		m_deckBrowser.Layout.CardCount = m_deckBrowser.Container.Cards.Count + a_mode.ChosenCards.Count;

		Card.Deal(new CardBatchDeal.Data
		{
			Cards = new List<Card>(a_mode.ChosenCards),
			ToContainer = m_deckBrowser.Container
		});

		// An optional mode gets an F3 button that lets the player end it.
		if (a_mode.Optional)
		{
			NavBarButton.Data buttonData = new NavBarButton.Data
			{
				Action = s => EndCurrentOptionalMode(),
				Text = m_startButtonText
			};
			UI2D.Instance.PrimaryNavBar.SetF3Button(buttonData);
		}

		m_currentMode.BeginChoice();
	}

	private void EndCurrentOptionalMode()
	{
		UISelection.BlockSelection(m_selectableGroup);
		UI2D.Instance.PrimaryNavBar.SetF3Button(null);
		// CanEnd is set before EndChoice, so the mode is allowed to finish.
		m_currentMode.CanEnd = true;
		m_currentMode.EndChoice();
	}

	/// <summary>
	/// Marks the offered cards as new and deals them into the choice browser in the order the mode
	/// chooses. Once the deal finishes, the attachments are shown and a_callback runs. In an
	/// optional mode a vote starts at once; otherwise F3 offers to start one.
	/// </summary>
	public void PrepareChoiceCards(AdventureDeckBuilderMode a_mode, List<Card> a_choiceCards, Action a_callback)
	{
		for (int i = 0; i < a_choiceCards.Count; ++i)
		{
			a_choiceCards[i].PushNew();
		}

		ChoiceBrowser.Container.SelectableGroup.ClearHistory();
		ChoiceBrowser.Layout.CardCount = a_choiceCards.Count;
		Card.Deal(new CardBatchDeal.Data
		{
			Cards = a_choiceCards,
			ToContainer = ChoiceBrowser.Container,
			GetIndex = a_mode.GetCardChoiceIndex,
			Callback = d =>
			{
				m_cardAttachmentGroup.Show();
				m_twitchCardAttachmentGroup.Show();
				a_callback();
			}
		});

		TwitchManager twitchManager = TwitchManager.Instance;

		if (twitchManager != null && twitchManager.IsConnected && twitchManager.CanVoteOnAdventure)
		{
			if (a_mode.Optional)
			{
				twitchManager.StartAdventureVote(ChoiceBrowser.Container.Cards);
			}
			else
			{
				NavBarButton.Data buttonData = new NavBarButton.Data
				{
					Action = s => StartTwitchVote(),
					Text = UIStrings.Instance.TwitchVote
				};
				UI2D.Instance.PrimaryNavBar.SetF3Button(buttonData);
			}
		}

		m_cardAttachmentGroup.Set(a_choiceCards);
		m_twitchCardAttachmentGroup.Set(a_choiceCards);
	}

	private void StartTwitchVote()
	{
		TwitchManager twitchManager = TwitchManager.Instance;

		if (twitchManager != null && twitchManager.IsConnected && twitchManager.CanVoteOnAdventure)
		{
			twitchManager.StartAdventureVote(ChoiceBrowser.Container.Cards);
		}

		UI2D.Instance.PrimaryNavBar.ClearF3Button();
	}

	private void StopTwitchVote()
	{
		TwitchManager twitchManager = TwitchManager.Instance;
		if (twitchManager)
		{
			twitchManager.StopAdventureVote();
		}
	}

	/// <summary>
	/// Each completed mode has its chosen cards unmarked as new, then is applied through one
	/// ApplySequencable per mode. a_callback runs after the whole sequence, or immediately if there
	/// are no completed modes.
	/// </summary>
	private void ApplyCompletedModes(Action a_callback)
	{
		List<ISequencable> sequencables = new List<ISequencable>();

		for (int i = 0; i < m_completedModes.Count; ++i)
		{
			AdventureDeckBuilderMode mode = m_completedModes[i];

			for (int j = 0; j < mode.ChosenCards.Count; ++j)
			{
				mode.ChosenCards[j].PopNew();
			}

			AdventureDeckBuilderMode.ApplySequencable s = new AdventureDeckBuilderMode.ApplySequencable(mode);
			sequencables.Add(s);
		}

		if (sequencables.Count > 0)
		{
			Sequence.Begin(sequencables, a_callback);
		}
		else
		{
			a_callback();
		}
	}

	public void AddCard(AdventureDeckBuilderMode a_mode, Card a_card)
	{
		UISelection.BlockSelection(m_selectableGroup);

		// Both layouts are resized by one card before the deal, so with 5 offered cards and 3 in
		// the deck the sizes become 4 and 4.
		ChoiceBrowser.Layout.CardCount = ChoiceBrowser.Container.Cards.Count - 1;
		DeckBrowser.Layout.CardCount = m_deckBrowser.Container.Cards.Count + 1;
		Card.Deal(new Card.DealData
		{
			Card = a_card,
			ToContainer = m_deckBrowser.Container,
			Index = a_mode.GetDeckIndex(a_card, DeckBrowser.Container.Cards)
		});

		UpdateDefaultSelections();

		m_deckBrowser.Container.RepositionCards();
		m_choiceBrowser.Container.RepositionCards();

		// Card history
		string cardId = a_card.AssetId;
		int chosen;
		Dictionary<string, int> history = ProfileManager.Instance.Profile.AdventureDeckbuilderHistory;
		// On a miss, TryGetValue leaves chosen at 0, so a card's first pick stores 1 and its
		// second stores 2.
		if (!history.TryGetValue(cardId, out chosen))
		{
			history.Add(cardId, chosen);
		}
		history[cardId] = chosen + 1;

		Voice.Instance.PostTrigger(Voice.Trigger.AdventureDeckbuildHistory, a_card);
	}

	public void RemoveCard(AdventureDeckBuilderMode a_mode, Card a_card)
	{
		UISelection.BlockSelection(m_selectableGroup);

		ChoiceBrowser.Layout.CardCount = ChoiceBrowser.Container.Cards.Count + 1;
		DeckBrowser.Layout.CardCount = m_deckBrowser.Container.Cards.Count - 1;
		Card.Deal(new Card.DealData
		{
			Card = a_card,
			ToContainer = m_choiceBrowser.Container,
			Index = a_mode.GetCardChoiceIndex(a_card, ChoiceBrowser.Container.Cards)
		});

		UpdateDefaultSelections();

		m_deckBrowser.Container.RepositionCards();
		m_choiceBrowser.Container.RepositionCards();
	}

	/// <summary>
	/// Each browser's default selection becomes its first card; an empty browser keeps its previous
	/// default.
	/// </summary>
	public void UpdateDefaultSelections()
	{
		if (m_choiceBrowser.Container.Cards.Count > 0)
		{
			m_choiceBrowser.Container.SelectableGroup.DefaultSelectable = m_choiceBrowser.Container.Cards[0].Selectable;
		}

		if (m_deckBrowser.Container.Cards.Count > 0)
		{
			m_deckBrowser.Container.SelectableGroup.DefaultSelectable = m_deckBrowser.Container.Cards[0].Selectable;
		}
	}

	private void Cleanup()
	{
		m_cardAttachmentGroup.ClearAttachments();
		m_cardAttachmentGroup.Hide();
		m_twitchCardAttachmentGroup.ClearAttachments();
		m_twitchCardAttachmentGroup.Hide();

		StopTwitchVote();

		for (int i = 0; i < m_completedModes.Count; ++i)
		{
			AdventureDeckBuilderMode mode = m_completedModes[i];
			// Cards from modes that circulate cards are recorded in Adventure.LastChosenCards
			// before the mode is discarded.
			if (mode.CirculateCards)
			{
				for (int j = 0; j < mode.ChosenCards.Count; ++j)
				{
					Card card = mode.ChosenCards[j];
					Adventure.LastChosenCards.Add(card);
				}
			}

			mode.Discard();
		}

		m_completedModes.Clear();

		MenuManager.Instance.Pop(m_menu.Priority);

		// Complete runs only after the adventure card has arrived in the encounter container.
		Card.Deal(new Card.DealData
		{
			Card = BuildData.AdventureCard,
			ToContainer = DeckManager.Instance.EncounterContainer,
			Callback = (card, container) => Complete()
		});
	}

	/// <summary>
	/// Clears the build data and shows the hand again before calling the callback stored by Build.
	/// </summary>
	private void Complete()
	{
		m_buildData = null;

		DeckManager.Instance.ShowPlayerHand();

		m_callback();
	}

	private void OnBrowserCardHovered(CardContainer a_container, Card a_card, bool a_hovered)
	{
		// The F2 inspect button is offered only while a mode is active, but the event below is
		// raised either way.
		if (m_currentMode != null)
		{
			m_currentMode.OnBrowserCardHovered(a_container, a_card, a_hovered);

			if (a_hovered)
			{
				NavBarButton.Data navBarButtonData = new NavBarButton.Data
				{
					Action = Inspect,
					Text = UIStrings.Instance.Inspect,
					AlternateInputButton = InputButton.Inspect
				};
				UI2D.Instance.PrimaryNavBar.SetF2Button(navBarButtonData);
			}
			else
			{
				UI2D.Instance.PrimaryNavBar.ClearF2Button();
			}
		}

		if (OnBrowserCardHoveredEvent != null)
		{
			OnBrowserCardHoveredEvent(a_container, a_card, a_hovered);
		}
	}

	private void OnChoiceSelectableSelected(UISelectable a_selectable)
	{
		if (m_currentMode != null)
		{
			Card card = a_selectable.GetComponent<Card>();

			m_currentMode.ChooseCard(card);

			if (OnCardChosen != null)
			{
				OnCardChosen(card);
			}
		}
	}

	private void OnDeckSelectableSelected(UISelectable a_selectable)
	{
		if (m_currentMode != null)
		{
			Card card = a_selectable.GetComponent<Card>();

			m_currentMode.DismissCard(card);

			if (OnCardDismissed != null)
			{
				OnCardDismissed(card);
			}
		}
	}

	/// <summary>
	/// Pushes the inspect menu, zooms the card with the info panel, and hides the attachments until
	/// OnInspectCancel runs.
	/// </summary>
	private void Inspect(UISelectable a_selectable)
	{
		// F3 Action for NavBar
		UI2D.Instance.PrimaryNavBar.SetF3Button(null);

		MenuManager.Instance.Push(m_inspectMenu);

		UI2D.Instance.PrimaryNavBar.ClearF2Button();

		Card card = a_selectable.GetComponent<Card>();
		CardZoom.ZoomData zoomData = new CardZoom.ZoomData
		{
			Card = card,
			CancelAction = OnInspectCancel,
			CancelText = UIStrings.Instance.Back,
			InfoPanel = m_cardInfoPanel,
			LayoutPrefab = m_zoomLayoutPrefab
		};

		UISelection.BlockSelection(a_selectable);

		UI3D.Instance.CardZoom.Zoom(zoomData);

		m_cardAttachmentGroup.Hide();
		m_twitchCardAttachmentGroup.Hide();
	}

	private void OnInspectCancel(Card a_card)
	{
		MenuManager.Instance.Pop(m_inspectMenu.Priority);

		a_card.Back(true);
		a_card.Container.RepositionCards();

		// The group is unlocked so focus can move to the container holding the card, then locked
		// again to keep focus there.
		UISelection.UnlockGroup(SelectableGroup);
		UISelection.TrySetGroup(a_card.Container.SelectableGroup);
		UISelection.LockGroup(SelectableGroup, SelectableGroup);

		// Restores whichever F3 button Inspect removed: the end button for an optional mode, or
		// otherwise the vote button if a vote is possible.
		if (CurrentMode.Optional)
		{
			NavBarButton.Data buttonData = new NavBarButton.Data
			{
				Action = s => EndCurrentOptionalMode(),
				Text = m_startButtonText
			};
			UI2D.Instance.PrimaryNavBar.SetF3Button(buttonData);
		}
		else
		{
			TwitchManager twitchManager = TwitchManager.Instance;

			if (twitchManager != null && twitchManager.IsConnected && twitchManager.CanVoteOnAdventure)
			{
				NavBarButton.Data buttonData = new NavBarButton.Data
				{
					Action = s => StartTwitchVote(),
					Text = UIStrings.Instance.TwitchVote
				};
				UI2D.Instance.PrimaryNavBar.SetF3Button(buttonData);
			}
		}

		m_cardAttachmentGroup.Show();
		m_twitchCardAttachmentGroup.Show();
	}

	public CardProcessor CardProcessor
	{
		get { return m_cardProcessor; }
	}
}
