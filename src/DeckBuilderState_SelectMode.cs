/*
 * Runs the deck builder's mode-selection screen. The transition-in coroutine reveals any new modes
 * one at a time, refreshes the challenge card if its rarity changed, and completes the base
 * transition once the select-mode menu is current. On entry it sets the start and recommend nav
 * buttons and locks input to the mode group. Starting the game moves to the start-game state only
 * when every deck is ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State for selecting a mode in the DeckBuilder.
/// </summary>
public class DeckBuilderState_SelectMode : DeckBuilderState
{

#region INSPECTOR 
	
	[SerializeField]
	private Transition m_challengeDescriptionTransition = null;

	[SerializeField]
	private Dialogue m_insufficientCardsDialoguePrefab = null;

    [SerializeField]
	private StringLink m_startButtonText = null;

	[SerializeField]
	private StringLink m_recommendButtonText = null;

#endregion

	protected override void TransitionIn()
	{
		StartCoroutine(DoOnTransitionIn());
	}

	private IEnumerator DoOnTransitionIn()
	{
		if(DeckBuilder.HasNewModes)
		{
			List<DeckBuilderMode> newModes = DeckBuilder.NewModes;
			for(int i = 0; i < newModes.Count; ++i)
			{
				DeckBuilderMode newMode = newModes[i];
				newMode.gameObject.SetActive(true);
				newMode.Deck.TweenToPosition();
				Voice.Instance.PostTrigger(Voice.Trigger.DeckBuilderNewMode, newMode);
				// Each reveal waits one second, so three new modes take three seconds plus the
				// half-second pause below.
				yield return new WaitForSeconds(1);
			}

			yield return new WaitForSeconds(0.5f);
			// The list is emptied only after every new mode has been revealed.
			newModes.Clear();
		}

		// If there's a change in challenge rarity then update its appearance,
		// waiting a little first unless the card is of Common rarity
		if(Challenge.Instance.Card.Rarity != DeckBuilder.LastLastChallengeRarity)
		{
			if(Challenge.Instance.Card.Rarity != CardRarity.Common)
			{
				yield return new WaitForSeconds(0.5f);
			}

			// Update the card on the layout
			DeckBuilder.UpdateChallengeAppearance();
		}

		MenuManager menuManager = MenuManager.Instance;
		Menu selectModeMenu = menuManager.DeckBuilderSelectModeMenu;

		// If the select mode menu isn't current yet, wait for its transition to complete
		if(menuManager.GetStack(selectModeMenu.Priority).CurrentMenu() != selectModeMenu)
		{		
			// Another menu is still current on this priority stack, so base.TransitionIn waits for
			// the select-mode menu's transitions. The handler unsubscribes itself.
			selectModeMenu.OnTransitionsComplete += OnSelectModeMenuTransitionComplete;
		}
		else
		{
			// The menu is already current, so the transition completes directly.
			OnSelectModeMenuTransitionComplete(selectModeMenu, true);						
		}
	}

	protected override void OnEnter()
	{
		// The start element is highlighted only when all decks are ready. The start button is
		// still set either way, and TryStartGame answers the not-ready case with a dialogue.
		UI2D.Instance.HighlightNavBarElement(NavBarControl.NavElementTag.navbar_dbstart, DeckBuilder.AllDecksReady);

		SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
		NavBarButton.Data data = new NavBarButton.Data() 
		{
			Action = s => TryStartGame(), 
			Text = m_startButtonText,
			Element = NavBarControl.NavElementTag.navbar_dbstart
		};
		
		navBar.SetF3Button(data);

		//Only show the recommend button if there are visible modes
		if (DeckBuilder.VisibleModes.Count > 0)
		{
			data = new NavBarButton.Data() 
			{
				Action = s => DeckBuilder.PromptRecommendedDeck(), 
				Text = m_recommendButtonText 
			};
			
			navBar.SetF2Button(data);
		}

		UISelectableGroup buildSelectionGroup = DeckBuilder.ModeSelectableGroup;

		// The group is unlocked, made current, then locked, which keeps selection on the mode
		// decks while this state is active.
		UISelection.UnlockGroup(buildSelectionGroup);
		UISelection.TrySetGroup(buildSelectionGroup, false);
		UISelection.LockGroup(buildSelectionGroup, null);

		m_challengeDescriptionTransition.SetAutoShow();

		base.OnEnter();
	}

	protected override void TransitionOut()
	{
		// Remove the start highlight
		UI2D.Instance.HighlightNavBarElement(NavBarControl.NavElementTag.navbar_dbstart, false);

		SelectionNavBar navBar = UI2D.Instance.PrimaryNavBar;
		navBar.ClearF3Button();
		navBar.ClearF2Button();

		// Selection on the mode group is blocked before the base transition out runs.
		UISelection.BlockSelection(DeckBuilder.ModeSelectableGroup);
		base.TransitionOut();
	}

	private void TryStartGame()
	{
		if(!DeckBuilder.AllDecksReady)
		{
			Dialogue.Show(m_insufficientCardsDialoguePrefab);
		}
		else
		{
			DeckBuilder.SetActiveState<DeckBuilderState_StartGame>();
		}
	}

	private void OnSelectModeMenuTransitionComplete(Menu a_menu, bool a_isShowing)
	{
		// Only a showing callback completes the transition. A hiding one leaves the subscription
		// in place.
		if(a_isShowing)
		{
			a_menu.OnTransitionsComplete -= OnSelectModeMenuTransitionComplete;
			base.TransitionIn();
		}
	}
}
