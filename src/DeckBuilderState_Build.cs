using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// State for selecting and modifying a deck in the DeckBuilder.
/// </summary>
public class DeckBuilderState_Build : DeckBuilderState
{
	/* INSPECTOR */

	[SerializeField]
	private Transition m_filterTransition = null;

	[SerializeField]
	private DeckBuilderFilterBar m_primaryFilterBar = null;

	[SerializeField]
	private DeckBuilderFilterBar m_secondaryFilterBar = null;

	[SerializeField]
	private Menu m_menu = null;

	[SerializeField]
	private Menu m_inspectMenu = null;

	[SerializeField]
	private UISelectableGroup m_selectableGroup = null;

	[SerializeField]
	private CardInfoPanel m_cardInfoPanel = null;

	[SerializeField]
	private Transition m_deckInfoTransition = null;

	[SerializeField]
	private CardContainerLayout m_zoomLayoutPrefab = null;

	[SerializeField]
	private StringLink m_filterButtonText = null;

	[SerializeField]
	private StringLink m_inspectButtonText = null;

	[SerializeField]
	private StringLink m_highScoresButtonText = null;

	private UIScoreDisplay m_scoreUI = null;
	private Menu m_scoreMenu = null;

	// a list of all the primary filters to show for a given deck
	private List<DeckBuilderFilter> m_primaryFilters = new List<DeckBuilderFilter>();

	// the list of secondary filters to show for the current primary filter, to allow for ordering / sub filters
	private List<DeckBuilderFilter> m_secondaryFilters = new List<DeckBuilderFilter>();

	/// <summary>
	/// Both filter bars raise OnFilterSelected into this state for its whole life. Passing true to
	/// GetComponentInChildren also finds the score display while the score menu is inactive.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_primaryFilterBar.OnFilterSelected += OnPrimaryFilterSelected;
		m_secondaryFilterBar.OnFilterSelected += OnSecondaryFilterSelected;

		m_scoreMenu = MenuManager.Instance.ScoreMenu;
		m_scoreUI = m_scoreMenu.GetComponentInChildren<UIScoreDisplay>(true);		
	}

	protected override void TransitionIn()
	{
		UI2D.Instance.PrimaryNavBar.ClearF2Button();
		CardCamera.Instance.Add(CardCamera.Instance.DeckBuilderBuildCamera);

		MenuManager.Instance.Push(m_menu);

		// Disable selection of the mode decks while building

		for(int i = 0; i < DeckBuilder.VisibleModes.Count; ++i)
		{
			// The mode decks cannot be clicked while a deck is being built. TransitionOut turns
			// every collider back on.
			DeckBuilder.VisibleModes[i].Deck.Collider.enabled = false;
		}

		// Everything else in entering the state happens in OnStartBuilding, once the mode reports
		// that building has started.
		DeckBuilder.ActiveMode.StartBuilding(OnStartBuilding);
	}

	/// <summary>
	/// These subscriptions are removed in TransitionOut through DeckBuilder.LastMode. A mode that
	/// is not unsubscribed there keeps calling into this state.
	/// </summary>
	private void OnStartBuilding(DeckBuilderMode a_mode)
	{
		a_mode.OnCardAddedToDeck += OnCardAddedToDeck;
		a_mode.OnCardRemovedFromDeck += OnCardRemovedFromDeck;
		a_mode.OnContainerChildHoveredEvent += OnContainerHovered;

		// Opening Sounds etc
		UIManager.Instance.TriggerEffect("deckbuilder_open");

		// build list of visible filters and update the filter bar
		m_primaryFilters = a_mode.GetFilters(a_mode.CardPool).ToList();
		m_primaryFilterBar.Init(m_primaryFilters);

		// The bars are visible but take no input until ShowFilters is called from the F1 button.
		m_primaryFilterBar.AllowInput = false;
		m_secondaryFilterBar.AllowInput = false;

		// ensure the deck area can't get selection
		UISelection.BlockSelection(a_mode.PlayerDeckContainer.SelectableGroup);

		// if there are some filters available
		if (!m_primaryFilterBar.IsEmpty)
		{
			// Queues up the first primary filter, which fills the secondary bar and the card set.
			m_primaryFilterBar.SetActiveIndex(0);

			NavBarButton.Data data = new NavBarButton.Data() 
			{
				Action = s => ShowFilters(), 
				Text = m_filterButtonText 
			};

			UI2D.Instance.PrimaryNavBar.SetF1Button(data);

		}
		// if there are no filters then immediately populate the card pool for selected deck
		else 
		{

			// show (empty) filters
			List<DeckBuilderFilter> emptyFilters = new List<DeckBuilderFilter>();
			
			// The secondary bar is set to an empty list so it holds no filters from an earlier
			// deck.
			m_secondaryFilterBar.Init(emptyFilters);
			
			// populate the player card set without filters
			DeckBuilder.ActiveMode.PopulatePlayerCardSet(emptyFilters);

			CompanionDeckBuilderMode companionDeckBuilderMode = a_mode as CompanionDeckBuilderMode;
			// The filter button is never set in this branch, so F1 is free for high scores. That
			// happens only for a companion mode in a scored challenge.
			if (companionDeckBuilderMode != null && Challenge.Instance.IsScored)
			{
				ShowHighScoresButton(companionDeckBuilderMode);
			}
		}

		// The continue button has to match the deck's current sufficiency as soon as building
		// starts.
		RefreshContinueButton();

		// change the player card pool selection to this deck
		DeckBuilder.ActiveMode.SelectBuild();

		// transition in the menus etc
		base.TransitionIn();
	}

	protected override void TransitionOut()
	{
		// Make them all selectable again
		for(int i = 0; i < DeckBuilder.VisibleModes.Count; ++i)
		{
			DeckBuilder.VisibleModes[i].Deck.Collider.enabled = true;
		}

		// Unsubscribing must target the same mode that OnStartBuilding subscribed to.
		DeckBuilderMode mode = DeckBuilder.LastMode;
		if (mode != null)
		{
			mode.OnCardAddedToDeck -= OnCardAddedToDeck;
			mode.OnCardRemovedFromDeck -= OnCardRemovedFromDeck;
			mode.OnContainerChildHoveredEvent -= OnContainerHovered;
		}

		m_filterTransition.SetAutoHide(false);

		// Hide the NavBar help buttons
		UI2D.Instance.PrimaryNavBar.ClearF1Button();
		UI2D.Instance.PrimaryNavBar.ClearF2Button();

		CardCamera.Instance.Remove(CardCamera.Instance.DeckBuilderBuildCamera, 0);

		// remove the selectable group of selection
		UISelection.BlockSelection(DeckBuilder.ModeSelectableGroup);

		Menu modeSelectMenu = MenuManager.Instance.DeckBuilderSelectModeMenu;

		// return the menu stack to the select mode menu
		MenuManager.Instance.PopTo(modeSelectMenu);

		UISelection.BlockSelection(DeckBuilder.ModeSelectableGroup);

		UIManager.Instance.TriggerEffect("deckbuilder_close"); // Closing Sounds etc

		// after clearing the last mode we stop building it (which destroys its companion slots: the cards must have left
		// them, a deal out of a destroyed slot never ends) and can go back to select mode
		if (mode != null)
		{
			// base.TransitionOut runs only from this callback, after Clear and then StopBuilding.
			// Leaving the state therefore waits for the cards to leave the companion slots.
			mode.Clear(m => { mode.StopBuilding(); OnClearLastMode(); });
		}
	}

	private void OnClearLastMode()
	{
		base.TransitionOut();
	}

	/// <summary>
	/// The secondary filters are the sub filters of the chosen primary filter. A primary filter
	/// with no sub filters is applied on its own.
	/// </summary>
	private void OnPrimaryFilterSelected(int a_index) 
	{
		m_secondaryFilters = SelectFilter(m_primaryFilters, a_index);

		// refresh filter and cursor
		m_secondaryFilterBar.Init(m_secondaryFilters);
		m_secondaryFilterBar.UpdateFilterAppearance(IsFilterEmpty);

		// if there are no secondary filters then immediately populate the player card set
		if (m_secondaryFilters.Count == 0)
		{
			List<DeckBuilderFilter> filters = new List<DeckBuilderFilter>();
			// The bar was set up from m_primaryFilters, so a_index indexes this same list.
			filters.Add(m_primaryFilters[a_index]);

			// the active mode has now changed, use the updated reference
			DeckBuilderMode mode = DeckBuilder.ActiveMode;

			mode.PopulatePlayerCardSet(filters);
			mode.SelectBuild();
		}
		// otherwise ensure the filter bar refreshes the appearance and queue up the first one
		else 
		{
			// Selecting the first secondary filter is what fills the card set in this branch.
			m_secondaryFilterBar.SetActiveIndex(0);
		}
	}

	private void OnSecondaryFilterSelected(int a_index) 
	{
		List<DeckBuilderFilter> filters = SelectFilter(m_secondaryFilters, a_index);

		// if a sub filter was empty then we just show the current filter
		if (filters.Count == 0)
		{
			// A secondary filter with no sub filters is applied on its own.
			filters.Add(m_secondaryFilters[a_index]);
		}

		// the active mode has now changed, use the updated reference
		DeckBuilderMode mode = DeckBuilder.ActiveMode;

		mode.PopulatePlayerCardSet(filters);
		mode.SelectBuild();
	}

	/// <summary>
	/// Returns a new list holding the sub filters of a_filters[a_index]. It is empty when a_filters
	/// is empty or the filter has no sub filters. a_index must be in range whenever a_filters is
	/// not empty.
	/// </summary>
	private List<DeckBuilderFilter> SelectFilter(List<DeckBuilderFilter> a_filters, int a_index)
	{	
		List<DeckBuilderFilter> result = new List<DeckBuilderFilter>();
		if (a_filters.Count > 0)
		{
			DeckBuilderFilter filter = a_filters[a_index];
			for(int i = 0; i < filter.SubFilters.Count; ++i)
			{
				result.Add(filter.SubFilters[i]);
			}
		}
		return result;
	}
		
	private void OnContainerHovered(UISelectableGroup a_group, UISelectable a_child, bool a_hovered)
	{	
		// Only react to children that aren't the group's fallthrough selectable
		if (a_child != a_group.FallthroughSelectable)
		{
			if (a_hovered)
			{
				// A group that is not a CardContainer always offers inspect. A container offers it
				// only while it holds at least one card.
				bool hasCards = true;
				CardContainer container = a_group.GetComponent<CardContainer>();

				if (container != null)
				{
					hasCards = container.Cards.Count > 0;
				}

				// Notify that they can inspect the card
				if (hasCards)
				{
					NavBarButton.Data data = new NavBarButton.Data() 
					{ 
						Action = Inspect, 
						Text = m_inspectButtonText,
						AlternateInputButton = InputButton.Inspect
					};
					UI2D.Instance.PrimaryNavBar.SetF2Button(data);
				}
			}
			else 
			{
				UI2D.Instance.PrimaryNavBar.ClearF2Button();
			}
		}
	}

	private void Inspect(UISelectable a_selectable)
	{
		MenuManager.Instance.Push(m_inspectMenu);
		UI2D.Instance.PrimaryNavBar.ClearF2Button();
		
		// Handle a fallthrough grabbing the top card of the pile
		Card card = a_selectable.GetComponent<Card>();
		// A fallthrough selectable is not a Card. The card shown is then the browser's layout
		// controller card. This expects the group to carry a CardContainer with a CardBrowser.
		if (card == null)
		{
			CardContainer container = a_selectable.Group.GetComponent<CardContainer>();
			CardBrowser browser = container.GetComponent<CardBrowser>();
			card = browser.LayoutControllerCard;
		}

		CardZoom.ZoomData data = new CardZoom.ZoomData()
		{
			Card = card,
			CancelAction = OnInspectCancel, 
			CancelText = m_selectableGroup.CancelContextText,
			Position = CardZoom.PositionType.FarLeft, 
			InfoPanel = m_cardInfoPanel,
			LayoutPrefab = m_zoomLayoutPrefab
		};

		// We stay hovered on the card, just lock it
		UISelection.BlockSelection(a_selectable);
		UI3D.Instance.CardZoom.Zoom(data);
	}

	/// <summary>
	/// Undoes Inspect in reverse: it pops the menu, returns the card, and recentres the browser on
	/// the card's index. It then unlocks and relocks the group so hover and selection go back to
	/// the card's container.
	/// </summary>
	private void OnInspectCancel(Card a_card)
	{
		MenuManager.Instance.Pop(m_inspectMenu.Priority);

		a_card.Back(true);
		

		CardBrowser browser = a_card.Container.GetComponent<CardBrowser>();
		if (browser != null)
		{
			int index = browser.Container.Cards.IndexOfRef(a_card);
			browser.RefreshCentreIndex(index);
			browser.Container.RepositionCards(0.5f);
		}
        
		UISelection.UnlockHoveredObject(m_selectableGroup);
		UISelection.UnlockGroup(m_selectableGroup);

		// it was blocked / locked when we go in, restore the state
		UISelection.TrySetGroup(a_card.Container.SelectableGroup, false);
		UISelection.LockGroup(m_selectableGroup, m_selectableGroup);
	}

	/// <summary>
	/// Whether a filter is empty depends on what is in the deck, so every card added or removed
	/// redraws both bars and the continue button.
	/// </summary>
	private void OnCardAddedToDeck(Card a_card)
	{
		m_primaryFilterBar.UpdateFilterAppearance(IsFilterEmpty);
		m_secondaryFilterBar.UpdateFilterAppearance(IsFilterEmpty);

		RefreshContinueButton();
	}

	private void OnCardRemovedFromDeck(Card a_card)
	{
		m_primaryFilterBar.UpdateFilterAppearance(IsFilterEmpty);
		m_secondaryFilterBar.UpdateFilterAppearance(IsFilterEmpty);

		RefreshContinueButton();
	}

	/// <summary>
	/// F3 exists only while the active mode is sufficient. Its action captures the mode as it is at
	/// this refresh.
	/// </summary>
	private void RefreshContinueButton()
	{
		DeckBuilderMode mode = DeckBuilder.ActiveMode;

		// If not sufficient then ensure there is no continue button (highlight the deck counter instead)
		if (mode.IsInsufficient)
		{
			UI2D.Instance.PrimaryNavBar.ClearF3Button();
			UI2D.Instance.HighlightNavBarElement(NavBarControl.NavElementTag.navbar_dbcontinue, false);
		}
		else 
		{
			UI2D.Instance.HighlightNavBarElement(NavBarControl.NavElementTag.navbar_dbcontinue, true);

			NavBarButton.Data data = new NavBarButton.Data() 
			{ 
				Action = s => SelectNextMode(mode), 
				Text = UIStrings.Instance.Continue,
				Element = NavBarControl.NavElementTag.navbar_dbcontinue
			};

			UI2D.Instance.PrimaryNavBar.SetF3Button(data);
		}
	}

	/// <summary>
	/// Also true when no pooled card matches or the pool is empty. Example: 3 pooled cards match
	/// and all 3 are in the deck, so the result is true. If only 2 are in the deck, it is false.
	/// </summary>
	private bool IsFilterEmpty(DeckBuilderFilter a_filter)
	{
		// A filter is empty when every matching pooled card is already in the deck
		DeckBuilderMode mode = DeckBuilder.ActiveMode;
		for(int i = 0; i < mode.CardPool.Count; ++i)
		{
			Card pooledCard = mode.CardPool[i];

			// If we've found a matching card then check if it's not in the source
			if (a_filter.Check(pooledCard))
			{
				if (!PlayerDeckUtils.ContainsCard(mode.Source, pooledCard))
				{
					return false;
				}
			}
		}

		return true;
	}

	public bool FiltersActive()
	{
		// The two bars always switch AllowInput together, so the primary bar alone tells whether
		// filters are shown.
		return m_primaryFilterBar.AllowInput;
	}

	// called by a UIActionMenu in the build Nav Bar to show the primary filter bar
	public void ShowFilters()
	{
		// F1 stays cleared while the filters are open. HideFilters puts it back.
		UI2D.Instance.PrimaryNavBar.ClearF1Button();

		m_filterTransition.SetAutoShow();

		// allow the user to select, secondary filter will be immediately populated
		//The first primary filter has default selected in OnStartbuilding
		m_primaryFilterBar.AllowInput = true;
		m_secondaryFilterBar.AllowInput = true;
	}

	public void HideFilters()
	{
		m_filterTransition.SetAutoHide(false);

		m_primaryFilterBar.AllowInput = false;
		m_secondaryFilterBar.AllowInput = false;

		// only show this help button if there are filters available
		if (!m_primaryFilterBar.IsEmpty)
		{
			NavBarButton.Data data = new NavBarButton.Data() 
			{ 
				Action = s => ShowFilters(), 
				Text = m_filterButtonText 
			};

			UI2D.Instance.PrimaryNavBar.SetF1Button(data);

			// Queue up the current filter
			m_primaryFilterBar.SetActiveIndex(0);
		}
	}

	private void ShowHighScoresButton(CompanionDeckBuilderMode a_companionDeckBuilderMode)
	{
		NavBarButton.Data data = new NavBarButton.Data() 
		{ 
			Action = s => ShowHighScores(a_companionDeckBuilderMode), 
			Text = m_highScoresButtonText 
		};

		UI2D.Instance.PrimaryNavBar.SetF1Button(data);
	}
	
	private void ShowHighScores(CompanionDeckBuilderMode a_companionDeckBuilderMode)
	{
		// Hide the F1 button so that it doesn't show when the high scores UI closes
		UI2D.Instance.PrimaryNavBar.SetF1Button (null);

		// Retrieve the score data and display that on the UI
		string selectedCompanionId = null;
		int companionType = 0;

		CompanionCard selectedCompanion = null;

		// Companion has not been chosen, thus display high scores for the first card found in the pool
		if (a_companionDeckBuilderMode.Source.Count == 0)
		{
			selectedCompanion = a_companionDeckBuilderMode.FirstCompanionCardInPool;
		}
		else
		{
			selectedCompanion = a_companionDeckBuilderMode.CurrentCompanionCardPrefab;
		}

		if (selectedCompanion != null)
		{
			selectedCompanionId = selectedCompanion.CardData.Id;     
			companionType = (int) selectedCompanion.CompanionTypeMask;
		}
		else
		{
			// the pool is empty: don't show high scores
			return;
		}

		Fentera.Data.ScoreData scoreData = ScoreUtils.GetLastScore(ProfileManager.Instance.Profile, Challenge.Instance.Card.CardData.Id, selectedCompanionId, companionType);
		Fentera.Data.ScoreData highScore = ScoreUtils.GetHighScore(ProfileManager.Instance.Profile, scoreData);

		// Set the flag for the score to display a special message
		m_scoreUI.PreGameMode = true;

		// Removed again in OnHighScoresClosed, so each opening subscribes only once.
		m_scoreUI.OnCloseEvent += OnHighScoresClosed;
		m_scoreUI.SetBackground(true);
		m_scoreUI.DisplayScores(scoreData, highScore, false, false);

		// Block UI selection
		UISelection.BlockSelection(m_selectableGroup);

		// Push the Score Menu
		m_scoreMenu.OnTransitionsComplete += OnScoreMenuTransitionIn;
		MenuManager.Instance.Push(m_scoreMenu);
	}

	private void OnScoreMenuTransitionIn(Menu a_menu, bool a_in)
	{
		a_menu.OnTransitionsComplete -= OnScoreMenuTransitionIn;
		m_scoreUI.SelectDialog();
	}

	private void OnHighScoresClosed(UIScoreDisplay.CloseAction a_closeAction, UIScoreDisplay a_scoreDisplay)
	{
		// Block UI selection
		UISelection.BlockSelection(m_selectableGroup);

		a_scoreDisplay.OnCloseEvent -= OnHighScoresClosed;
		MenuManager.Instance.Pop(m_scoreMenu.Priority);

		// Puts back the F1 button that ShowHighScores cleared.
		ShowHighScoresButton(DeckBuilder.ActiveMode as CompanionDeckBuilderMode);

		this.DeckBuilder.ActiveMode.ResumeSelectBuild();
	}

	private void SelectNextMode(DeckBuilderMode activeMode)
	{	
		// nextMode is null when no visible mode is left unfinished with cards to deal.
		DeckBuilderMode nextMode = FindNextFreeDeck(activeMode);
		if(nextMode != null)
		{
			// Add the next mode to the selection history so that it is selected when returning
			DeckBuilder.Instance.ModeSelectableGroup.AddToHistory(nextMode.Deck.Selectable);
		}
		DeckBuilder.Instance.Build(nextMode);
	}

	// Find the index of the given mode among the visible modes
	private int GetModePosition(DeckBuilderMode activeMode)
	{
		for (int i=0; i<DeckBuilder.Instance.VisibleModes.Count; i++)
		{
			DeckBuilderMode candidate = DeckBuilder.Instance.VisibleModes[i];
			if(candidate == activeMode)
			{
				return i;
			}
		}

		// Return the first slot by default
		return 0;
	}

	// Pick the next mode that needs dealing to
	// Return null if we can't find any remaining unfinished ones
	private DeckBuilderMode FindNextFreeDeck(DeckBuilderMode activeMode)
	{		
		int position = GetModePosition(activeMode);

		// Seek "right" from the provided position
		for (int i=position; i<DeckBuilder.Instance.VisibleModes.Count; i++)
		{
			DeckBuilderMode candidate = DeckBuilder.Instance.VisibleModes[i];
			if(candidate.IsInsufficient && candidate.CardPool.Count>0)
			{
				return candidate;
			}
		}

		// Then wrap to the start and seek "right" again (up to where we started)
		// The starting slot itself was already checked above
		for (int i=0; i<position; i++)
		{
			DeckBuilderMode candidate = DeckBuilder.Instance.VisibleModes[i];
			if(candidate.IsInsufficient && candidate.CardPool.Count>0)
			{
				return candidate;
			}
		}

		// Not insufficient / been filled
		return null;
	}
}
